/// <summary>
/// Its rule is met once the saved attempt count reaches 300, and that count is reported as
/// progress.
/// </summary>
public class Mission08 : MissionRuler {
  private void Start() {
    this.myRule += this.MyRule;
    if (!this.checkRule())
      return;
    this.setActive();
  }

  public bool MyRule() {
    this.process = SaveLoadManager.getAttempt();
    return SaveLoadManager.getAttempt() >= 300;
  }
}
