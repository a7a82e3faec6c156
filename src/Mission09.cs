/// <summary>
/// Its rule is met once five balloon looks have been played, and that played count is reported as
/// progress.
/// </summary>
public class Mission09 : MissionRuler {
  private void Start() {
    this.myRule += this.MyRule;
    if (!this.checkRule())
      return;
    this.setActive();
  }

  public bool MyRule() {
    this.process = SaveLoadManager.getPlayedWithBallsCount();
    return SaveLoadManager.getPlayedWithBallsCount() >= 5;
  }
}
