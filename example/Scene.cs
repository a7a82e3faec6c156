// The engine's part of the console start: builds the objects that the game's scene would hold,
// wires each component as its fields say, and takes the typed commands. Art is blank placeholders
// (sprites that only carry a name); the game's own logic stays in src/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class Scene
{
    public const int LevelCount = 49;
    public const float LevelHeight = 8;

    public GameManager game;
    public UIManager ui;
    public LevelSpawner spawner;
    public MissionManager missions;
    public ChallengeManager challenges;
    public TouchController shield;
    public Camera camera;
    public readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
    public readonly Dictionary<string, InputField> inputs = new Dictionary<string, InputField>();
    public readonly Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();
    GameObject canvas;

    /// <summary>Loads the scene and starts it, as the engine does when the game opens.</summary>
    public static Scene Load(string prefsFile = null)
    {
        Engine.Reset();
        if (prefsFile != null) PlayerPrefs.Load(prefsFile);
        var scene = new Scene();
        scene.Build();
        Engine.Play();
        // The missions panel is open while the scene wakes, so that MissionManager finds its pages.
        scene.panels["Missions"].SetActive(false);
        return scene;
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform, false);
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static T Graphic<T>(GameObject parent, string name, float alpha, bool active = true) where T : Graphic, new()
    {
        var g = Obj(name, parent, active: active).AddComponent<T>();
        g.color = new Color(1, 1, 1, alpha);
        return g;
    }

    static Text Label(GameObject parent, string name, string value, float alpha = 1)
    {
        var t = Graphic<Text>(parent, name, alpha);
        t.text = value;
        return t;
    }

    GameObject Panel(string name, float alpha, bool active)
    {
        var p = Graphic<Image>(canvas, name, alpha, active).gameObject;
        panels[name] = p;
        return p;
    }

    Button Btn(GameObject parent, string name, params Action[] calls)
    {
        var img = Graphic<Image>(parent, name, parent.GetComponent<Image>().color.a);
        var b = img.gameObject.AddComponent<Button>();
        b.interactable = img.color.a > 0;
        foreach (var call in calls) b.onClick.AddListener(call);
        buttons[name] = b;
        return b;
    }

    InputField Field(GameObject parent, string name)
    {
        var f = Obj(name, parent).AddComponent<InputField>();
        inputs[name] = f;
        return f;
    }

    PlayerController Balloon(GameObject cam, string name, float x, bool active)
    {
        var go = Obj(name, cam, x, -2.5f, active);
        go.transform.localPosition += Vector3.forward * 10;
        var p = go.AddComponent<PlayerController>();
        p.spriteRenderer = go.AddComponent<SpriteRenderer>();
        p.coll = go.AddComponent<CircleCollider2D>();
        p.pop_anim = Obj("Pop", go, active: false).AddComponent<Animator>();
        return p;
    }

    static void Edge(GameObject cam, string name, float x, float y)
    {
        var go = Obj(name, cam, x, y);
        go.AddComponent<Destroyer>();
        var c = go.AddComponent<CircleCollider2D>();
        c.radius = 100;
        c.isTrigger = true;
    }

    static Rigidbody2D Body(GameObject go, float radius, string tag)
    {
        go.tag = tag;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<CircleCollider2D>().radius = radius;
        var body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        return body;
    }

    /// <summary>
    /// A placeholder level: its obstacle waits until the camera nears it and then falls, into the
    /// balloon's column when the number is a multiple of 4, beside it in the others.
    /// </summary>
    static Level MakeLevel(GameObject holder, string name, int number, float height, bool obstacles)
    {
        var go = Obj(name, holder);
        var level = go.AddComponent<Level>();
        level.number = number;
        Obj("LevelBack", go).AddComponent<SpriteRenderer>().transform.localScale = new Vector3(1, height, 1);
        Obj("Number", go).AddComponent<TextMesh>();
        if (!obstacles) return level;
        var enemy = Obj("Enemy", go, new[] { 0, 2.2f, -1.2f, 1.2f }[number % 4], LevelHeight / 2);
        Body(enemy, 0.5f, PlayerController.TAG_ENEMY);
        var start = enemy.AddComponent<StartValues>();
        start.velocity = new Vector3(0, -1.34f);
        start.gravityScale = 1;
        start.gravityHeight = 4;
        start.velocityHeight = -100;
        if (number % 4 != 1) return level;
        var repeater = Obj("Repeater", go, -2).AddComponent<Repeater>();
        repeater.time = 0.5f;
        repeater.count = 3;
        repeater.buildVelocity = new Vector2(0.3f, 0);
        repeater.template = Obj("Bubble", repeater.gameObject, active: false);
        Body(repeater.template, 0.4f, "Wall");
        repeater.template.AddComponent<GoUp>();
        repeater.template.AddComponent<Randomizer>();
        return level;
    }

    void Build()
    {
        var camGo = Obj("Main Camera", null, 0, 0);
        camGo.transform.localPosition += Vector3.forward * -10;
        camGo.tag = "MainCamera";
        camera = camGo.AddComponent<Camera>();
        var cameraController = camGo.AddComponent<CameraController>();
        cameraController.rigid = camGo.AddComponent<Rigidbody2D>();
        cameraController.rigid.gravityScale = 0;
        var player = Balloon(camGo, "Balloon", 0, true);
        var players = new[] { Balloon(camGo, "Balloon1", -1.2f, false), Balloon(camGo, "Balloon2", 0, false), Balloon(camGo, "Balloon3", 1.2f, false) };
        var shieldGo = Obj("Shield", camGo);
        shield = shieldGo.AddComponent<TouchController>();
        Body(shieldGo, 0.6f, "Player").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        shieldGo.GetComponent<CircleCollider2D>().enabled = false;
        shield.go_ft = Obj("FirstTouch", shieldGo);
        shield.go_lt = Obj("LastTouch", shieldGo);
        shield.go_or = Obj("Origin", shieldGo);
        Edge(camGo, "EdgeLeft", -102.9f, 0);
        Edge(camGo, "EdgeRight", 102.9f, 0);
        Edge(camGo, "EdgeBottom", 0, -105.5f);

        var bg = Obj("Background").AddComponent<SpriteRenderer>();
        spawner = Obj("Levels").AddComponent<LevelSpawner>();
        spawner.bg = bg.gameObject;
        var prefabs = Obj("Prefabs", active: false);
        spawner.go_first_long = MakeLevel(prefabs, "FirstLong", 0, 10, false).gameObject;
        spawner.go_first_short = MakeLevel(prefabs, "FirstShort", 0, 6, false).gameObject;
        for (int n = 0; n < LevelCount; n++)
            Resources.Add("Levels", MakeLevel(prefabs, "Level" + n, n, LevelHeight, true).gameObject);

        canvas = Obj("Canvas");
        ui = Obj("UIManager").AddComponent<UIManager>();
        game = Obj("GameManager").AddComponent<GameManager>();
        game.gameObject.AddComponent<ScoreHandler>();
        missions = Obj("MissionManager").AddComponent<MissionManager>();
        challenges = Obj("ChallengeManager").AddComponent<ChallengeManager>();
        var music = Obj("Music");
        music.AddComponent<AudioSource>();
        var musicController = music.AddComponent<MusicController>();

        ui.img = new UIManager.Images { flash = Graphic<Image>(canvas, "Flash", 1) };
        ui.img.flash.enabled = false;
        var fps = Obj("FPSDisplay").AddComponent<FPSDisplay>();
        fps._textFPS = Label(canvas, "FPS", "");
        fps._goodColor = new Color32(0, 255, 0, 255);
        fps._mediumColor = new Color32(255, 255, 0, 255);
        fps._badColor = new Color32(255, 0, 0, 255);
        fps.goodMock = 50;
        fps.mediumMock = 30;
        game.handAnim = Panel("Hand", 1, false);
        game._leaderBoard = Panel("Leaderboard", 1, false);

        var main = Panel("Main", 1, true);
        ui.img.logo = Graphic<Image>(main, "Logo", 1);
        ui.txts = new UIManager.Txts { best = Label(main, "Best", "0"), attempt = Label(canvas, "Attempt", "") };
        ui._attempGameOver = ui.txts.attempt.gameObject;
        Btn(main, "Play", game.StartNormalMode);
        ui.btns = new UIManager.Btns { challenge = Btn(main, "Challenge", () => ui.OpenChallengePanel(true)) };
        Btn(main, "Missions", missions.OpenMissonsPanel);
        var musicBtn = Btn(main, "Music", musicController.SetMusic);
        game.removeAds = Btn(main, "RemoveAds");
        ui.input = Field(main, "Level");
        Btn(main, "LevelPlay", ui.setAndPlay);
        shield.inputField = Field(main, "Sensitivity");
        shield.inputField.onEndEdit.AddListener(shield.OnChange);
        Set(musicController, "musicBtn", musicBtn);
        Set(musicController, "_musicOn", Art("musicOn"));
        Set(musicController, "_musicOff", Art("musicOff"));

        var gameIn = Panel("GameIn", 0, true);
        ui.txts.gameInScore = Label(gameIn, "Score", "0", 0);
        ui.txts.gameInLevel = Label(gameIn, "LevelCount", "0 / 45", 0);
        game._score = ui.txts.gameInScore.gameObject;
        game._level = ui.txts.gameInLevel.gameObject;
        var gameOver = Panel("GameOver", 0, true);
        ui.txts.gameOverScore = Label(canvas, "FinalScore", "0");
        ui._levelGameOver = ui.txts.gameOverScore.gameObject;
        ui._levelGameOver.SetActive(false);

        var cont = Panel("Continue", 1, false);
        ui.img.continueBg = Graphic<Image>(cont, "ContinueBg", 1);
        Obj("ContinueTimer").AddComponent<ContinueTimer>().txt_counter = Label(cont, "Counter", "");
        Btn(cont, "Watch", game.WatchRewarded);
        Btn(cont, "NoThanks", game.NoThanks);

        var challenge = Panel("Challenge", 1, false);
        ui.img.challengeBigBaloons = Graphic<Image>(challenge, "BigBalloons", 1);
        ui.txts.crntChallenceNumber = Label(challenge, "ChallengeNo", "");
        Btn(challenge, "Start", spawner.StartChallengeMode);
        var completed = Panel("Completed", 1, false);
        ui.img.challengeResult = Graphic<Image>(completed, "ResultImage", 1);
        ui.txts.challengeResult = Label(completed, "Result", "");
        ui.btns.nextChallenge = Btn(completed, "Next", game.ResetGame, () => ui.OpenChallengePanel(true));
        ui.btns.homeChallenge = Btn(completed, "Home", game.ResetGame, () => ui.OpenChallengePanel(false));
        var rateUs = Panel("RateUs", 1, false);
        Btn(rateUs, "RateUs", ui.rateUs);
        ui.panels = new UIManager.Panels
        {
            pnl_main = main, pnl_gameIn = gameIn, pnl_gameOver = gameOver, pnl_continue = cont,
            pnl_challenge = challenge, pnl_nextLevel = completed, pnl_androidRateUs = rateUs
        };

        game.bg = bg;
        game.player_1 = player;
        game.player_3 = players;
        game.components = new GameManager.Components
        {
            levelSpawner = spawner, cameraController = cameraController, uiManager = ui,
            playerController = player, touchController = shield
        };

        challenges.challenges = new[] { new[] { 1, 4, 5 }, new[] { 2, 3, 4 } }
            .Select(l => new ChallengeManager.Challenge { lvls = l }).ToArray();
        challenges.confetti = Obj("Confetti", canvas);
        Obj("ConfettiLeft", challenges.confetti).AddComponent<ParticleSystem>();
        Obj("ConfettiRight", challenges.confetti).AddComponent<ParticleSystem>();

        BuildMissions(Panel("Missions", 1, true));
    }

    static readonly string[] explanations =
    {
        "The first balloon", "Reach a best score of 500", "Reach a best score of 1000", "Reach a best score of 2000",
        "Reach a best score of 4000", "Play 10 times", "Play 50 times", "Play 200 times", "Play 300 times",
        "Play with 5 balloons", "Play with 10 balloons"
    };
    static readonly int[] totals = { 0, 500, 1000, 2000, 4000, 10, 50, 200, 300, 5, 10 };

    void BuildMissions(GameObject panel)
    {
        missions.pnl_mission = panel;
        missions.content = Obj("Content", panel).AddComponent<RectTransform>();
        missions.sp_inactiveBaloon = Art("lockedBalloon");
        missions.sp_selectBtn = Art("select");
        missions.sp_selectedBtn = Art("selected");
        missions.ballonSp = new MissionManager.BalloonSprites { baloons = new MissionManager.Balloon[explanations.Length] };
        for (int no = 0; no < explanations.Length; no++)
        {
            var page = Obj("Page" + no, missions.content.gameObject);
            var mission = (MissionRuler)page.AddComponent(typeof(MissionRuler).Assembly.GetType("Mission" + no.ToString("00")));
            mission.no = no;
            mission.total = totals[no];
            mission.explanation = explanations[no];
            mission.img_baloon = Graphic<Image>(page, "BalloonImage", 1);
            mission.sprite_reward = Art("reward" + no);
            missions.ballonSp.baloons[no] = new MissionManager.Balloon { sp = Enumerable.Range(0, 9).Select(f => Art("look" + no + "_frame" + f)).ToArray() };
        }
        missions.hss = Obj("Scroller", panel).AddComponent<HorizontalScrollSnap>();
        missions.hss.OnSelectionPageChangedEvent.AddListener(missions.ScrollChangedEvt);
        missions.txt_explanation = Label(panel, "Explanation", "");
        missions.txt_process = Label(panel, "Progress", "");
        missions.btn_select = Btn(panel, "Select", missions.Select);
        Btn(panel, "Close", () => panel.SetActive(false));
    }

    /// <summary>Active, and its graphic, if it has one, enabled and not transparent.</summary>
    public static bool Shown(Component c)
    {
        var g = c.GetComponent<Graphic>();
        return c.gameObject.activeInHierarchy && (g == null || g.enabled && g.color.a > 0);
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>One typed command, then the frames it takes; false when it could not be done.</summary>
    public bool Command(string line)
    {
        var w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        switch (w[0])
        {
            case "click":
                if (!buttons.TryGetValue(w[1], out var b) || !Shown(b) || !b.interactable)
                {
                    Console.WriteLine("no button " + w[1] + " is shown and interactable");
                    return false;
                }
                b.onClick.Invoke();
                break;
            case "press":
            case "drag":
                Input.SetMouse(new Vector3(Number(w[1]), Number(w[2])), true);
                break;
            case "release":
                Input.SetMouse(Input.mousePosition, false);
                break;
            case "type":
                inputs[w[1]].text = w.Length > 2 ? w[2] : "";
                inputs[w[1]].onEndEdit.Invoke();
                break;
            case "page":
                missions.hss.GoToScreen(int.Parse(w[1]));
                break;
            case "wait":
                Engine.Run(Number(w[1]));
                return true;
            default:
                Console.WriteLine("commands: click NAME, press X Y, drag X Y, release, type NAME TEXT, page N, wait SECONDS");
                return false;
        }
        Engine.Frame();
        return true;
    }

    /// <summary>What the screen shows.</summary>
    public void Print()
    {
        Console.WriteLine("shown: " + string.Join(", ", panels.Where(p => Shown(p.Value.transform)).Select(p => p.Key)));
        Console.WriteLine("texts: " + string.Join(" | ", canvas.GetComponentsInChildren<Text>().Where(t => Shown(t) && t.text != "").Select(t => t.name + " " + t.text)));
        Console.WriteLine("buttons: " + string.Join(", ", buttons.Values.Where(b => Shown(b) && b.interactable).Select(b => b.name + (b.image.sprite ? " (" + b.image.sprite.name + ")" : ""))));
        var balloons = new[] { game.player_1 }.Concat(game.player_3).Where(p => p.gameObject.activeInHierarchy)
            .Select(p => p.name + (p.spriteRenderer.enabled ? " " + p.spriteRenderer.sprite?.name : " popped") + " at " + (Vector2)p.transform.position);
        Console.WriteLine("camera height " + camera.transform.position.y.ToString("0.00", CultureInfo.InvariantCulture) + "; " + string.Join(", ", balloons)
            + (shield.GetComponent<SpriteRenderer>().color.a > 0 ? "; shield at " + (Vector2)shield.transform.position : ""));
    }
}
