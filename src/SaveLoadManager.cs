/*
 * Wraps PlayerPrefs for player progress: attempts, best score, balloon looks played, challenge
 * stars and progress, and ad settings and counters. Several methods also update GameManager's UI
 * text, refresh ChallengeManager's buttons or send AnalyticsManager events, so those singletons
 * must exist when they are called. Missing keys read as 0, except the played total, which reads as
 * 1.
 */
using UnityEngine;

public class SaveLoadManager : MonoBehaviour {
  private const string KEY_ATTEMPT = "attempt";
  private const string KEY_BEST = "best";
  private const string KEY_PLAYER_SKIN = "";
  private const string KEY_STAR = "star";
  private const string KEY_CLICK_COUNT = "AdclickCount";
  private const string KEY_AD_IMPRESSION = "AdImpCount";

  public static int getAttempt() {
    return PlayerPrefs.GetInt(KEY_ATTEMPT);
  }

  public static void increaseAttempt() {
    PlayerPrefs.SetInt(KEY_ATTEMPT, PlayerPrefs.GetInt(KEY_ATTEMPT) + 1);
    GameManager.instance.components.uiManager.txts.attempt.text = "#" + SaveLoadManager.getAttempt().ToString();
  }

  public static void increasePlayedBallsCount(int type) {
    if (PlayerPrefs.HasKey("PlayedBubble0"))
      PlayerPrefs.SetInt("PlayedBubble0", 1);
    // Each type other than 0 adds to PlayedWithTotal only on its first pick, tracked by a
    // PlayedBubble flag per type; picking type 3 twice raises the total from 1 to 2 just once.
    if (type == 0 || PlayerPrefs.HasKey("PlayedBubble" + type))
      return;
    PlayerPrefs.SetInt("PlayedBubble" + type, 1);
    PlayerPrefs.SetInt("PlayedWithTotal", SaveLoadManager.getPlayedWithBallsCount() + 1);
  }

  public static int getBest() {
    return PlayerPrefs.GetInt(KEY_BEST);
  }

  public static void setBest(int i) {
    PlayerPrefs.SetInt(KEY_BEST, i);
    GameManager.instance.components.uiManager.txts.best.text = i.ToString();
  }

  public static int getPlayedWithBallsCount() {
    // Reads 1 before any pick is recorded, and type 0 picks never add to it.
    return PlayerPrefs.GetInt("PlayedWithTotal", 1);
  }

  public static int getCurrentChallenge() {
    return PlayerPrefs.GetInt("crntChallange", 0);
  }

  public static int getChallengeStar(int i) {
    return PlayerPrefs.GetInt(KEY_STAR + i, 0);
  }

  public static void setChallengeStar(int i, int s) {
    // A challenge's first result also advances the challenge counter; later results are stored
    // only when higher, so with 2 stored a 3 replaces it and a 1 does not.
    if (!PlayerPrefs.HasKey(KEY_STAR + i)) {
      SaveLoadManager.incCurrentChallenge();
      PlayerPrefs.SetInt(KEY_STAR + i, s);
    } else if (PlayerPrefs.GetInt(KEY_STAR + i) < s)
      PlayerPrefs.SetInt(KEY_STAR + i, s);
    ChallengeManager.instance.ResetButtons();
  }

  public static void incCurrentChallenge() {
    PlayerPrefs.SetInt("crntChallange", SaveLoadManager.getCurrentChallenge() + 1);
  }

  public static void checkBestScore() {
    // The shown and saved values are truncated, so a run of 57.8 shows 57 and beats a best of 50
    // with 57. Score is zeroed for the next run.
    GameManager.instance.components.uiManager.txts.gameOverScore.text = ((int) ScoreHandler.score).ToString();
    if (ScoreHandler.score > SaveLoadManager.getBest())
      SaveLoadManager.setBest((int) ScoreHandler.score);
    ScoreHandler.score = 0.0f;
  }

  public static void SetNoAds(int i) {
    // The same value goes under two keys, but hasNoAds reads only noAds.
    PlayerPrefs.SetInt("noAds", i);
    PlayerPrefs.SetInt("RemoveAds", i);
  }

  public static bool hasNoAds() {
    return PlayerPrefs.GetInt("noAds", 0) == 1;
  }

  public static void increaseClickCount() {
    PlayerPrefs.SetInt(KEY_CLICK_COUNT, SaveLoadManager.getClickCount() + 1);
    // The event name carries the running total, for example lifeTimeAdClick_3.
    AnalyticsManager.instance.SendEvent("lifeTimeAdClick_" + SaveLoadManager.getClickCount(), "n");
  }

  public static int getClickCount() {
    return PlayerPrefs.GetInt(KEY_CLICK_COUNT, 0);
  }

  public static void increaseAdImpression() {
    PlayerPrefs.SetInt(KEY_AD_IMPRESSION, SaveLoadManager.getAdImpCount() + 1);
    // Only every tenth impression sends an event, at 10, 20, 30 and so on.
    if (SaveLoadManager.getAdImpCount() % 10 != 0)
      return;
    AnalyticsManager.instance.SendEvent("lifeTimeAdImp_" + SaveLoadManager.getAdImpCount(), "n");
  }

  public static int getAdImpCount() {
    return PlayerPrefs.GetInt(KEY_AD_IMPRESSION, 0);
  }
}
