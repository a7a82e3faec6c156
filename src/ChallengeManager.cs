using UnityEngine;

/// <summary>
/// Holds the challenges, each a preset list of level numbers played with three balloons, and the
/// state of the one being played.
/// </summary>
public class ChallengeManager : MonoBehaviour {
    public static ChallengeManager instance;

    public static int crnt_challenge_no;
    public static int crnt_challenge_step;
    public static int crnt_challenge_total_step;
    public static int challenge_life;

    [System.Serializable]
    public class Challenge
    {
        public int[] lvls;
    }
    public Challenge[] challenges;

    public GameObject confetti;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Sets up the current challenge: the first unrated one, held at the last once all are rated.
    /// </summary>
    public void ResetButtons()
    {
        crnt_challenge_no = System.Math.Min(SaveLoadManager.getCurrentChallenge(), challenges.Length - 1);
        crnt_challenge_step = 0;
        crnt_challenge_total_step = challenges[crnt_challenge_no].lvls.Length;
        challenge_life = GameManager.instance.player_3.Length;
        UIManager ui = GameManager.instance.components.uiManager;
        ui.txts.crntChallenceNumber.text = (crnt_challenge_no + 1).ToString();
        ui.panels.pnl_nextLevel.SetActive(false);
    }

    /// <summary>
    /// The run goes on; ChallengeModeRoutine decides at the end whether it was won.
    /// </summary>
    public static void looseLife()
    {
        challenge_life--;
    }

    /// <summary>
    /// A win rates the challenge with the lives left as stars; the first rating unlocks the next.
    /// </summary>
    public void OpenPanelCompleted(bool isWon)
    {
        int no = crnt_challenge_no;
        int stars = challenge_life;
        if (isWon)
        {
            SaveLoadManager.setChallengeStar(no, stars);
        }
        UIManager ui = GameManager.instance.components.uiManager;
        ui.txts.challengeResult.text = isWon ? "Challenge " + (no + 1) + " completed: " + stars + " stars" : "Challenge " + (no + 1) + " failed";
        ui.btns.nextChallenge.interactable = isWon;
        ui.panels.pnl_nextLevel.SetActive(true);
    }
}
