/*
 * Central singleton that links the spawner, camera, UI, player and touch input, and holds the
 * static flags isRunning and isContinueUsed that ContinueTimer and LevelSpawner read. A round
 * starts with StartNormalMode and ends in GameOver. After that, Continue rebuilds the current
 * climb, or ResetGame returns to the main panel, reached from the continue countdown or NoThanks.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    public enum Mode
    {
        Normal,
        Challenge
    }
    /// <summary>
    /// Read by GoUp for upward velocity; StartNormalMode restores this starting value each round.
    /// </summary>
    public static float speed = 1.8090001f;

    /// <summary>
    /// Counts game overs for the whole session, since it is static and never reset.
    /// </summary>
    static int askRateUs = 0;

    public GameObject _score;
    public GameObject _level;

    public static GameManager instance;
    public static bool isRunning;
    public static bool isContinueUsed;
    [System.Serializable]
    public class Components
    {
        public LevelSpawner levelSpawner;
        public CameraController cameraController;
        public UIManager uiManager;
        public PlayerController playerController;
        public TouchController touchController;
    }
    public Components components;

    public GameObject handAnim;

    public SpriteRenderer bg;

    public Mode mode;

    public PlayerController player_1;
    public PlayerController[] player_3;

    public GameObject _leaderBoard;
    public Button removeAds;

    /// <summary>
    /// A second instance leaves the static reference unchanged but is not destroyed.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Use this for initialization
    void Start () {
        // On the first attempt the challenge button stays hidden; ResetGame shows it again.
        if (SaveLoadManager.getAttempt() == 0)
        {
            components.uiManager.btns.challenge.gameObject.SetActive(false);
        }
        ResetTimers();
        BaseService._instance.ShowAds(true, true, false);
        if (PlayerPrefs.HasKey("RemoveAds"))
        {
            instance.removeAds.GetComponent<Image>().enabled = false;
        }
    }

    public void StartNormalMode ()
    {
        isRunning = true;
        components.touchController.SetActive(true, true);
        mode = Mode.Normal;
        speed = 1.8090001f;
        //UI
        components.uiManager.SetActivePanels(components.uiManager.panels.pnl_gameIn, true, .2f);
        _score.SetActive(true);
        _level.SetActive(true);
        components.uiManager.SetActivePanels(components.uiManager.panels.pnl_gameOver, false, .2f);
        components.uiManager._attempGameOver.SetActive(false);
        components.uiManager._levelGameOver.SetActive(false);
        //PLACE CAMERA TO DOWN
        components.cameraController.Move();
        //START LEVELING
        components.levelSpawner.StartNormalGame();
        components.uiManager.img.logo.gameObject.SetActive(false);
        components.uiManager.SetActivePanels(components.uiManager.panels.pnl_main, false, .2f);
        // For the first four attempts the camera is held and a hand animation shown until
        // CheckTouch moves it and sets the step to 11.
        if (SaveLoadManager.getAttempt() < 4)
        {
            handAnim.SetActive(true);
            ScoreHandler.step = 0;
            components.cameraController.Stop();
        }
    }

    public void GameOver()
    {
        askRateUs++;
        if (SaveLoadManager.getAttempt() >= 3)
        {
            // Example: with three or more attempts, the rate panel opens on the 5th and 20th game
            // over of the session.
            if (askRateUs == 5 || askRateUs ==20)
            {
                instance.components.uiManager.panels.pnl_androidRateUs.SetActive(true);
            }
        }
        // This compares against the stored best before ResetGame calls checkBestScore.
        if (ScoreHandler.score > SaveLoadManager.getBest())
        {
            _leaderBoard.SetActive(true);
        }
        components.touchController.SetActive(false, true);
        components.uiManager.GameOverAnim();
        components.playerController.onGameOver();

        AnalyticsManager.instance.sendAdjustEvent("s7h3me");
    }

    public void Continue()
    {
        // Setting the flag before ResetLevels keeps the stack of level numbers, and makes
        // StartNormalGame place the short first level and rebuild the last created one.
        isContinueUsed = true;
        isRunning = true;
        ResetTimers();
        components.cameraController.ResetMe();
        components.playerController.SetActive(true);

        components.levelSpawner.ResetLevels();
        components.touchController.SetActive(true, true);
        components.levelSpawner.StartNormalGame();
    }

    public void ResetGame()
    {
        BaseService._instance.ShowAds(false, true, false);
        instance.components.uiManager.txts.gameInLevel.text = "0 / " + 45;
        SaveLoadManager.checkBestScore();
        SaveLoadManager.increaseAttempt();
        components.cameraController.Stop();
        isRunning = false;
        // Clearing the flag before ResetLevels lets it empty the number stack, so the next round
        // counts from zero.
        isContinueUsed = false;
        components.uiManager.panels.pnl_continue.SetActive(false);
        //UI
        components.uiManager.btns.challenge.gameObject.SetActive(true);
        components.uiManager.SetActivePanels(components.uiManager.panels.pnl_main, true, .2f);
        components.uiManager.SetActivePanels(components.uiManager.panels.pnl_gameIn, false, .2f);
        components.uiManager.SetActivePanels(components.uiManager.panels.pnl_gameOver, true, .2f);
        
        //GAMEOVER
        components.uiManager._attempGameOver.SetActive(true);
        components.uiManager._levelGameOver.SetActive(true);

        components.levelSpawner.ResetLevels();
        components.playerController.SetActive(true);

        // Stops any continue countdown still in progress.
        ContinueTimer.timer = -1;
        ResetTimers();

        components.cameraController.ResetMe();


    }

    public void CheckTouch()
    {
        handAnim.SetActive(false);
        ScoreHandler.step = 11;
        components.cameraController.Move();
    }

    public void NoThanks()
    {
        ContinueTimer.NoThanks();
        
    }

    public void WatchRewarded()
    {
        BaseService._instance.ShowRewardVideo();
    }

    /// <summary>
    /// 0.01 gives 100 physics steps per game second at normal time scale.
    /// </summary>
    public void ResetTimers()
    {
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.01f;
    }
}
