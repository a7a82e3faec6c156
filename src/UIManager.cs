/*
 * Runs the menu panels and the game-over flow. Start shows the best score and the attempt count.
 * SetActivePanels fades every image, text and button in a panel and toggles whether its buttons
 * can be pressed. GameOverAnim slows time and fades a flash, then GameOverRoutine either opens the
 * continue panel with time almost frozen or, in Normal mode, resets the game. Other methods swap
 * the main menu and the challenge panel, start a chosen level, or open the store page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIManager : MonoBehaviour {
	public GameObject _attempGameOver;
	public GameObject _levelGameOver;


	[System.Serializable]
	public class Panels {
		public GameObject pnl_main; //Home page
		public GameObject pnl_continue;
		public GameObject pnl_gameIn; //InGame
		public GameObject pnl_gameOver;
		public GameObject pnl_challenge; //Challenge
		public GameObject pnl_nextLevel;
		public GameObject pnl_androidRateUs;
	}

	[System.Serializable]
	public class Images {
		public Image logo;
		public Image flash;
		public Image continueBg;
		public Image challengeBigBaloons;
		public Image challengeResult;
	}

	[System.Serializable]
	public class Txts {
		public Text best;
		public Text gameOverScore;
		public Text gameInScore;
		public Text gameInLevel;
		public Text attempt;
		public Text challengeResult;
		public Text crntChallenceNumber;
	}

	[System.Serializable]
	public class Btns {
		public Button challenge;
		public Button nextChallenge;
		public Button homeChallenge;
	}

	public Panels panels;
	public Images img;
	public Txts txts;
	public Btns btns;
	public InputField input;

	void Start () {
		txts.best.text = SaveLoadManager.getBest ().ToString ();
		txts.attempt.text = "#" + SaveLoadManager.getAttempt ();
	}
		
	public void SetActivePanels (GameObject pnl, bool isActive, float time = 0.2f) {
		Image[] panels = pnl.GetComponentsInChildren<Image> ();
		foreach (var panel in panels) {
			// Only alpha changes, so each element keeps its own colour.
			Color _color = isActive ? new Color (panel.color.r, panel.color.g, panel.color.b, 1) : new Color (panel.color.r, panel.color.g, panel.color.b, 0);
			// The duration is multiplied by timeScale because DOTween runs on scaled time by
			// default, so the fade lasts about `time` real seconds. At timeScale 0.2, a 0.2 s fade
			// is tweened over 0.04 scaled seconds.
			panel.DOColor (_color, time * Time.timeScale);
		}
		Text[] txts = pnl.GetComponentsInChildren<Text> ();
		foreach (var txt in txts) {
			Color _color = isActive ? new Color (txt.color.r, txt.color.g, txt.color.b, 1) : new Color (txt.color.r, txt.color.g, txt.color.b, 0);
			txt.DOColor (_color, time * Time.timeScale);
		}
		Button[] btns = pnl.GetComponentsInChildren<Button> ();
		foreach (var btn in btns) {
			btn.interactable = isActive;
			Color _color = isActive ? new Color (btn.image.color.r, btn.image.color.g, btn.image.color.b, 1) : new Color (btn.image.color.r, btn.image.color.g, btn.image.color.b, 0);
			btn.image.DOColor (_color, time * Time.timeScale);
		}
	}

	public void GameOverAnim () {
		Time.timeScale = 0.2f;
		// Physics steps shrink by the same factor, so the number of steps per real second stays
		// the same in slow motion.
		Time.fixedDeltaTime *= 0.2f;
		img.flash.enabled = true;
		// 1.5 * 0.2 gives 0.3 scaled seconds, which is 1.5 real seconds at the slowed scale.
		img.flash.DOColor (new Color (1, 1, 1, 0), 1.5f * Time.timeScale).OnComplete (() => {
			img.flash.enabled = false;
			img.flash.color = Color.white;
			StartCoroutine (GameOverRoutine ());
		});
	}

	IEnumerator GameOverRoutine () {
		// WaitForSeconds uses scaled time, so at scale 0.2 this is about 0.6 real seconds.
		yield return new WaitForSeconds (0.12f);
		if (canContinue ()) {
			panels.pnl_continue.gameObject.SetActive (true);
			Time.fixedDeltaTime = 0.01f;
			// A time scale of 0.001 practically pauses play while the continue panel is shown.
			Time.timeScale = 0.001f;
			ContinueTimer.timer = 10;
		} else {
			// In other modes nothing here resets the game.
			if (GameManager.instance.mode == GameManager.Mode.Normal) {
				GameManager.instance.ResetGame ();
			}
		}
	}

	bool canContinue() {
		// A continue needs all of these: it is unused, there have been more than two attempts,
		// more levels were created than AdsController.rewardedRevealStep, and the mode is not
		// Challenge. Even then it is offered only if a rewarded ad is loaded.
		if (!GameManager.isContinueUsed &&
		    SaveLoadManager.getAttempt () > 2  &&
		    GameManager.instance.components.levelSpawner.list_createdLevels.Count > AdsController.rewardedRevealStep &&
		    (GameManager.instance.mode != GameManager.Mode.Challenge)) {
			Debug.Log ("!!!!!!!!!!!!!!created level " + GameManager.instance.components.levelSpawner.list_createdLevels.Count + "video reward loaded " + AdsController.instance.IsLoaded ());
			if (!AdsController.instance.IsLoaded ()) {
				return false;
			} else {
				return true;
			}
		} else {
			return false;
		}
	}


	//Challenge
	public void OpenChallengePanel (bool isActive) {
		// Passing true hides the logo, the main panel and all player objects and shows the
		// challenge panel. Passing false reverses this and then sets player_1 active and every
		// player_3 entry inactive through their own SetActive.
		ChallengeManager.instance.ResetButtons ();
		img.logo.gameObject.SetActive (!isActive);
		// The game-over panel and its labels are hidden either way.
		SetActivePanels (panels.pnl_gameOver, false);

		SetActivePanels (panels.pnl_main, !isActive);

		_attempGameOver.SetActive (false);
		_levelGameOver.SetActive (false);
		panels.pnl_challenge.SetActive (isActive);
		GameManager.instance.player_1.gameObject.SetActive (!isActive);
		foreach (PlayerController curPla in GameManager.instance.player_3) {
			curPla.gameObject.SetActive (!isActive);
		}

		if (!isActive) {
			GameManager.instance.player_1.SetActive (true);
			foreach (PlayerController curPla in GameManager.instance.player_3) {
				curPla.SetActive (false);
			}
		}
	}
		

	public void setAndPlay () {
		int lvl = -2;
		// Values from -1 to 48 force the level; other numbers and text that is no number leave
		// forceLevel as it was.
		if (int.TryParse (input.text, out lvl) && lvl >= -1 && lvl < 49) {
			LevelSpawner.forceLevel = lvl;
		}
		// The normal mode starts even when the input is rejected.
		GameManager.instance.StartNormalMode ();
	}

	public void rateUs () {
		// The store page address is built from this app's Application.identifier.
		Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Application.identifier);
	}
}
