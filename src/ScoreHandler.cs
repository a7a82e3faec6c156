/*
 * While a Normal-mode game runs, adds timeScale times deltaTime times step to the shared score
 * each frame and shows its integer part.
 */
using UnityEngine;

public class ScoreHandler : MonoBehaviour {
  public static float score;
  public static float step = 11f;

  private void Update() {
    if (GameManager.instance.mode != GameManager.Mode.Normal || !GameManager.isRunning)
      return;
    ScoreHandler.score += Time.timeScale * Time.deltaTime * ScoreHandler.step;
    GameManager.instance.components.uiManager.txts.gameInScore.text = ((int) ScoreHandler.score).ToString();
  }
}
