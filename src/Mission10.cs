using System;

public class Mission10 : MissionRuler {
  private void Start() {
    this.myRule = (MissionRuler.mRule) Delegate.Combine((Delegate) this.myRule, (Delegate) new MissionRuler.mRule(this.MyRule));
    if (!this.checkRule())
      return;
    this.setActive();
  }

  public bool MyRule() {
    this.process = SaveLoadManager.getPlayedWithBallsCount();
    // Uses == rather than >=, so the mission reads as done only while the count is exactly 10.
    return SaveLoadManager.getPlayedWithBallsCount() == 10;
  }
}
