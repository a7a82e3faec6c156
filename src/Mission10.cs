public class Mission10 : MissionRuler {
  private void Start() {
    this.myRule += this.MyRule;
    if (!this.checkRule())
      return;
    this.setActive();
  }

  public bool MyRule() {
    this.process = SaveLoadManager.getPlayedWithBallsCount();
    // Done at ten or more balloon looks played; choosing this mission's own reward makes it 11.
    return SaveLoadManager.getPlayedWithBallsCount() >= 10;
  }
}
