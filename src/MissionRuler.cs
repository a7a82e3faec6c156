/*
 * Holds one mission's state. A subclass adds its test to myRule, and checkRule runs it, stores
 * isDone and swaps the balloon between the shared inactive sprite and the reward. IsSelected
 * compares no with the saved selectedChar value.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionRuler : MonoBehaviour {
  public Color color = Color.white;
  public MissionRuler.mRule myRule;
  public int no;
  public int total;
  public int process;
  public bool isSelected;
  public bool isDone;
  public Image img_baloon;
  public Image img_bg;
  public Image img_check;
  public Sprite sprite_reward;
  public string explanation;
  public Text txt_progress;

  public bool checkRule() {
    // With no rule attached, isDone keeps its previous or inspector value.
    if (this.myRule != null)
      this.isDone = this.myRule();
    if (!this.isDone)
      this.img_baloon.sprite = MissionManager.instance.sp_inactiveBaloon;
    else
      this.img_baloon.sprite = this.sprite_reward;
    return this.isDone;
  }

  public bool IsSelected() {
    if (!PlayerPrefs.HasKey("selectedChar"))
      PlayerPrefs.SetInt("selectedChar", 0);
    this.isSelected = PlayerPrefs.GetInt("selectedChar") == this.no;
    return this.isSelected;
  }

  public void setActive() {
  }

  public delegate bool mRule();
}
