/*
 * Runs the mission and balloon picker panel. Awake gathers every MissionRuler under content into a
 * shared static list. OpenMissonsPanel re-checks each rule before showing the panel, and
 * ScrollChangedEvt restyles all balloons around the scroller's current page. Select saves that
 * page under selectedChar, and getCurrentSprite reads the same key to pick animation frames. Awake
 * must have run before any static member reads instance or listMissions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class MissionManager : MonoBehaviour {
  public static MissionManager instance;
  public static List<MissionRuler> listMissions;
  public RectTransform content;
  public HorizontalScrollSnap hss;
  public Text txt_explanation;
  public Text txt_process;
  public Button btn_select;
  public GameObject pnl_mission;
  public MissionManager.BalloonSprites ballonSp;
  public Sprite sp_selectedBtn;
  public Sprite sp_selectBtn;
  public Sprite sp_inactiveBaloon;
  public static string KEY_MISSION = "mission";

  /// <summary>
  /// Only the first manager becomes instance, but every Awake rebuilds the static list, so a later
  /// manager replaces the missions that instance's methods iterate.
  /// </summary>
  private void Awake() {
    if (MissionManager.instance == null)
      MissionManager.instance = this;
    MissionManager.listMissions = new List<MissionRuler>();
    MissionRuler[] componentsInChildren = this.content.gameObject.GetComponentsInChildren<MissionRuler>();
    for (int index = 0; index < componentsInChildren.Length; ++index)
      MissionManager.listMissions.Add(componentsInChildren[index]);
  }

  public void ScrollStartEvt() {
  }

  public void ScrollChangedEvt() {
    int currentPage = this.hss._currentPage;
    foreach (MissionRuler current in MissionManager.listMissions) {
      // A mission is tied to a page only through its no field, so each no must equal its balloon's
      // page index in the scroller.
      if (current.no == currentPage) {
        this.txt_explanation.text = current.explanation;
        if (current.isDone == false) {
          // For example, 120 attempts on a 300 target shows (120/300).
          this.txt_process.text = "(" + current.process + "/" + current.total + ")";
        } else {
          // A finished mission 0 shows no text; any other finished mission shows (Completed).
          if (current.no != 0)
            this.txt_process.text = "(Completed)";
          else
            this.txt_process.text = string.Empty;
        }
        current.img_baloon.color = Color.white;
        current.transform.localScale = Vector2.one;
        if (current.IsSelected()) {
          this.btn_select.image.sprite = this.sp_selectedBtn;
          this.btn_select.interactable = false;
        } else {
          this.btn_select.image.sprite = this.sp_selectBtn;
          // An unselected balloon can be chosen only once its mission is done.
          this.btn_select.interactable = current.isDone;
        }
      } else {
        // Every other page is dimmed to 55% alpha and scaled to 0.75.
        current.img_baloon.color = new Color(1f, 1f, 1f, 0.55f);
        current.transform.localScale = Vector2.one * 0.75f;
      }
    }
  }

  public void ScrollEndEvt() {
  }

  public static void setText(string s) {
    MissionManager.instance.txt_explanation.text = s;
  }

  public static void setButtonSelected() {
    MissionManager.instance.btn_select.interactable = false;
    MissionManager.instance.btn_select.image.sprite = MissionManager.instance.sp_selectedBtn;
  }

  public void OpenMissonsPanel() {
    foreach (MissionRuler mission in MissionManager.listMissions)
      mission.checkRule();
    this.pnl_mission.SetActive(true);
  }

  public void Select() {
    int currentPage = this.hss._currentPage;
    // The page index becomes the balloon index later read by IsSelected and getCurrentSprite.
    PlayerPrefs.SetInt("selectedChar", currentPage);
    this.btn_select.image.sprite = this.sp_selectedBtn;
    foreach (MissionRuler mission in MissionManager.listMissions)
      mission.checkRule();
    // The rules are checked before the played count rises, so a mission this pick completes shows
    // as done only at the next check.
    SaveLoadManager.increasePlayedBallsCount(currentPage);
  }

  public static void DEBUG() {
    Debug.Log("************DEBUG************");
  }

  public static Sprite getCurrentSprite(int i) {
    // The saved page picks the Balloon entry and i picks the frame, so baloons needs an entry per
    // page and each sp as many frames as callers request.
    return MissionManager.instance.ballonSp.baloons[PlayerPrefs.GetInt("selectedChar", 0)].sp[i];
  }

  [System.Serializable]
  public class BalloonSprites {
    public MissionManager.Balloon[] baloons;
  }

  [System.Serializable]
  public class Balloon {
    public Sprite[] sp;
  }
}
