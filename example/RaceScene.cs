/*
 * Builds the race scene graph in code. The constructor deactivates Root, then BuildUi makes the
 * canvas, the G2_UI panels, the score board, the HUD and the UI prefabs, and BuildWorld makes the
 * camera, the player, the managers, the input, the music and four triggers spaced along z. The
 * public fields keep the parts that Program drives and reads. BuildUi must run before BuildWorld,
 * because BuildWorld hands Hud, Ui and PositionLabel to GameManager and G2_Manager, and those
 * references would still be null otherwise.
 */
using System.Collections.Generic;
using ALLATRO;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// The race scene, built in code as the editor would have wired it: every object is made under an
/// inactive root, its serialised fields are set as the scene file would set them, and Load wakes
/// them all at once. Missing art is blank: silent clips and a blank texture.
/// </summary>
public sealed class RaceScene
{
    public readonly GameObject Root = new GameObject("Scene");
    public G2_Manager Manager;
    public G2_UI_Manager Ui;
    public G2_UI_Tab[] Tabs;
    public G2_LabelPanel PositionLabel;
    public HudManager Hud;
    public Text KillsText;
    public GameManager Game;
    public PlayerControl Player;
    public Collider PlayerCollider;
    public Rewired.Joystick Joystick = new Rewired.Joystick();
    public G2_MusicManager Music;
    public G2_SpawnPoint SpawnPoint;
    public G2_WinTrigger WinTrigger;
    public Die Zombie;
    public G2_FinishedTrigger Finish;

    public RaceScene()
    {
        // Deactivating the root before any child exists keeps every Awake from running while Add
        // is still setting serialised fields; they all run on the complete graph when Load
        // activates the root.
        Root.SetActive(false);
        // BuildUi fills Hud, Ui and PositionLabel, which BuildWorld reads, so this order must
        // stay.
        BuildUi();
        BuildWorld();
    }

    /// <summary>Wakes the scene: Awake and OnEnable now, Start on the first frame.</summary>
    public RaceScene Load()
    {
        Root.SetActive(true);
        return this;
    }

    /// <summary>
    /// A UI node gets a RectTransform before parenting, and a world node keeps a plain Transform.
    /// Because SetParent is passed false, the local values are kept, so a new node starts at its
    /// parent's origin.
    /// </summary>
    static GameObject Node(string name, Transform parent, bool ui = true)
    {
        var go = new GameObject(name);
        if (ui) go.AddComponent<RectTransform>();
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>Adds a component and sets its serialised fields, given as name and value pairs.</summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        for (var i = 0; i < fields.Length; i += 2) Host.Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    static Text Label(string name, Transform parent, string text = "") => Add<Text>(Node(name, parent), "m_Text", text);

    /// <summary>
    /// This gives one channel at 44100 Hz, with the sample count truncated, so 30 seconds becomes
    /// 1,323,000 samples.
    /// </summary>
    static AudioClip Silence(string name, float seconds) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

    void BuildUi()
    {
        var canvas = Node("Canvas", Root.transform);
        Add<Canvas>(canvas);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1920, 1080);
        var ui = Node("G2_UI", canvas.transform);

        var timer = Node("Timer", ui.transform);
        // The timer's two Texts are made as children of the timer node and passed in as its
        // fields.
        Add<G2_UI_Timer>(timer, "_startActive", true, "_startTimerOnStart", false,
            "_titleText", Label("TimerTitle", timer.transform), "_timerText", Label("TimerText", timer.transform));

        var countdown = Node("Countdown", ui.transform);
        // The panel, its text and GoText each get a CanvasGroup. Program's Visible skips any text
        // under a group whose alpha is 0 or less, so these groups decide which countdown texts get
        // printed.
        var countdownPanel = Node("CountdownPanel", countdown.transform);
        Add<CanvasGroup>(countdownPanel);
        var countdownText = Label("CountdownText", countdownPanel.transform);
        Add<CanvasGroup>(countdownText.gameObject);
        Add<CanvasGroup>(Label("GoText", countdown.transform, "GO!").gameObject);
        // G2_CountdownUi is added after its children exist, and it sits on the countdown node
        // rather than on the panel.
        Add<G2_CountdownUi>(countdown);

        var message = Node("Message", ui.transform);
        Add<CanvasGroup>(Label("MessageText", message.transform).gameObject);
        Add<G2_MessageUi>(message);

        var bigMessage = Node("BigMessage", ui.transform);
        Add<G2_BigMessage>(bigMessage, "_label1Text", Label("BigMessageLine1", bigMessage.transform), "_label2Text", Label("BigMessageLine2", bigMessage.transform));
        var demoMessage = Node("DemoMessage", ui.transform);
        Add<G2_BigMessage>(demoMessage, "_label1Text", Label("DemoMessageLine1", demoMessage.transform), "_label2Text", Label("DemoMessageLine2", demoMessage.transform));

        // The CanvasGroup and the G2_FadePanel share the Fade node.
        var fade = Node("Fade", ui.transform);
        Add<CanvasGroup>(fade);
        var fadePanel = Add<G2_FadePanel>(fade);

        // The row prefab is not made through Node, so it needs its own RectTransform. Program
        // labels a text whose parent has a SlotPanel as "<label> row", which is how RowLabel and
        // RowValue get printed.
        var rowPrefab = Host.Prefab("ScoreRow");
        rowPrefab.AddComponent<RectTransform>();
        Add<SlotPanel>(rowPrefab, "_labelTextControl", Label("RowLabel", rowPrefab.transform), "_dataTextControl", Label("RowValue", rowPrefab.transform));
        var scoreBoard = Node("ScoreBoard", ui.transform);
        var header = Add<G2_LabelPanel>(Node("ScoreBoardHeader", scoreBoard.transform));
        // The list receives the SlotPanel component of the prefab, not the prefab object.
        // Program's AddScoreRows adds three rows only after Load.
        var slotList = Add<SlotPanelList>(Node("ScoreRows", scoreBoard.transform), "_showOnEnable", true, "_slotPanelPrefab", rowPrefab.GetComponent<SlotPanel>());
        Add<G2_ScoreBoard>(scoreBoard, "_slotPanelList", slotList, "_headerTextPanel", header);

        var splash = Node("Splash", ui.transform);
        Add<G2_SplashScreen>(splash, "_spashImageControl", Add<RawImage>(Node("SplashImage", splash.transform), "m_Texture", new Texture2D(256, 256)),
            "_continueTextControl", Label("SplashContinue", splash.transform, "Press fire"));

        var hud = Node("Hud", ui.transform);
        var hudPanel = Add<UiPanelBase>(hud);
        // Two tabs, TabA and TabB, each get their own label and score Texts, and the array becomes
        // the UI manager's _tabList.
        Tabs = new G2_UI_Tab[2];
        for (var i = 0; i < 2; i++)
        {
            var tab = Node(i == 0 ? "TabA" : "TabB", hud.transform);
            Tabs[i] = Add<G2_UI_Tab>(tab, "_startActive", true,
                "_tabLabelText", Label(tab.name + "Label", tab.transform), "_scoreLabelText", Label(tab.name + "Score", tab.transform));
        }
        // PositionLabel sits directly under G2_UI, not under Hud. BuildWorld passes it to
        // G2_Manager as _positionLabelPanel.
        PositionLabel = Add<G2_LabelPanel>(Node("Position", ui.transform));

        // The pop-text prefab gets a CanvasGroup before Ui_PopText, and the coin and skill prefabs
        // each hold only an Image.
        var popPrefab = Host.Prefab("PopText");
        popPrefab.AddComponent<RectTransform>();
        Add<CanvasGroup>(popPrefab);
        Add<Ui_PopText>(popPrefab, "_text", Label("PopTextLabel", popPrefab.transform));
        var coinPrefab = Host.Prefab("CoinSprite");
        Add<Image>(coinPrefab);
        var skillPrefab = Host.Prefab("SkillSprite");
        Add<Image>(skillPrefab);

        // The UI manager is added last so that every panel it references already exists; each one
        // is fetched from the nodes built above.
        Ui = Add<G2_UI_Manager>(ui, "_tabList", Tabs, "_coinSpritePrefab", coinPrefab, "_skillSpritePrefab", skillPrefab,
            "_timer", timer.GetComponent<G2_UI_Timer>(), "_popTextPrefab", popPrefab.GetComponent<Ui_PopText>(), "_hudPanel", hudPanel,
            "_countdownUi", countdown.GetComponent<G2_CountdownUi>(), "_messageUi", message.GetComponent<G2_MessageUi>(),
            "_bigMessageUi", bigMessage.GetComponent<G2_BigMessage>(), "_demoMessageUi", demoMessage.GetComponent<G2_BigMessage>(),
            "_fadePanelUi", fadePanel, "_scoreBoard", scoreBoard.GetComponent<G2_ScoreBoard>(), "_splashScreen", splash.GetComponent<G2_SplashScreen>());

        // HudManager is a sibling of G2_UI under the canvas. KillsText starts at "0" and is what
        // GameManager.AwardZKill updates through SetKills.
        var hudManager = Node("HudManager", canvas.transform);
        KillsText = Label("KillsValue", hudManager.transform, "0");
        Hud = Add<HudManager>(hudManager, "_killsValue", KillsText, "_goalsValue", Label("GoalsValue", hudManager.transform),
            "_distanceValue", Label("DistanceValue", hudManager.transform), "_targetDistanceValue", Label("TargetValue", hudManager.transform));
    }

    void BuildWorld()
    {
        var camera = Node("Main Camera", Root.transform, false);
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 3, -10);
        Add<Camera>(camera);

        // The Player tag matches the tagList of both trigger senders. At _speed 20, PlayerControl
        // moves 20/60 of a unit per frame at 60 fps while the state is Playing, so the finish at z
        // 80 is reached 4 seconds after Resume.
        var player = Node("Player", Root.transform, false);
        player.tag = "Player";
        Player = Add<PlayerControl>(player, "_speed", 20f, "_steerSpeed", 5f);
        // This collider is not flagged as a trigger, so Program's Frames never sends a contact for
        // the player itself; Program passes it as the entering collider instead.
        PlayerCollider = Add<Collider>(player);

        // GameManager and G2_Manager share the same Hud reference.
        var game = Node("GameManager", Root.transform, false);
        Game = Add<GameManager>(game, "_player", Player, "_hudManager", Hud);
        Manager = Add<G2_Manager>(Node("G2_Manager", Root.transform, false), "_hudManager", Hud, "_G2_UI_Manager", Ui, "_positionLabelPanel", PositionLabel);

        var input = Node("Input", Root.transform, false);
        Add<G2_Input>(input);
        Add<G2_ZRiderInput>(input);
        // The scene's joystick is added to Rewired player 0, the same object Program moves with
        // SetAxisRawById.
        Rewired.ReInput.players.GetPlayer(0).controllers.AddJoystick(Joystick);

        AudioManager.GetManager();
        var music = Node("Music", Root.transform, false);
        var bank = Add<G2_AudioBank>(music);
        // The bank keys are event names, so each clip is tied to the event that plays it.
        bank.SoundBank.Add("G2_LevelLoaded", Silence("Intro", 30));
        bank.SoundBank.Add("G2_CountdownComplete", Silence("Race", 120));
        bank.SoundBank.Add("G2_LevelFinished", Silence("Finish", 5));
        Music = Add<G2_MusicManager>(music, "_audioBank", bank);
        Add<UnitySpawner>(Node("Spawner", Root.transform, false));

        // The triggers sit 20 units apart, so at 20 units per second the player passes one each
        // second. Program's Frames sends each contact once, when the player's z first reaches the
        // trigger's z.
        var spawnPoint = Trigger("SpawnPoint", 20);
        Add<Renderer>(spawnPoint);
        SpawnPoint = Add<G2_SpawnPoint>(spawnPoint);
        var winTrigger = Trigger("WinTrigger", 40);
        // Each G2_TriggerSender is added before the component next to it on the same object.
        Add<G2_TriggerSender>(winTrigger, "tagList", new List<string> { "Player" });
        WinTrigger = Add<G2_WinTrigger>(winTrigger);
        var zombie = Trigger("Zombie", 60);
        Zombie = Add<Die>(zombie, "DeathPrefab", Host.Prefab("ZombieDeath"), "_zombieKilledClips", new[] { Silence("ZombieKilled", 1) });
        var finish = Trigger("Finish", 80);
        Add<G2_TriggerSender>(finish, "tagList", new List<string> { "Player" });
        Finish = Add<G2_FinishedTrigger>(finish);
    }

    /// <summary>
    /// Setting m_IsTrigger is what makes Program's Frames treat this collider as a contact point,
    /// at world position (0, 0, z).
    /// </summary>
    GameObject Trigger(string name, float z)
    {
        var go = Node(name, Root.transform, false);
        go.transform.position = new Vector3(0, 0, z);
        Add<Collider>(go, "m_IsTrigger", true);
        return go;
    }
}
