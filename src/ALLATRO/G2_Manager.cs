/*
 * Acts as the scene-wide game hub: the instance stored in Awake backs static methods that let any
 * script change the two score totals, drive the timer, countdown, messages, fades, splash and HUD
 * through G2_UI_Manager, and move between levels. It also listens on the string event bus for
 * checkpoint, win, skill, level-finished, level-loaded and level-exit events, and answers them by
 * calling those same static methods. Start binds the two HUD tabs to live getters for the skill
 * and win totals, so later changes to the fields show up without further calls. Every static
 * member dereferences _instance, so they work only after Awake has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RalvoTor.Utilities.Events;
using PelleRex.Utilities;
using UnityEngine;

namespace ALLATRO {
    /// <summary>
    /// One instance is expected per scene: Awake overwrites the static reference, so the last one
    /// awakened is the one every static call reaches.
    /// </summary>
    public class G2_Manager : EventManagerGeneric<string>, IResetable {
        public const string SkillScoreLabel = "SkillScoreLabel";
        public const string WinScoreLabel = "WinScoreLabel";
        public const string SkillScore = "SkillScore";
        public const string WinScore = "WinScore";
        public enum InputType { G2_Joystick, UnityInput }
        /// <summary>
        /// Used only in Start, where it receives the starting win total; a missing reference logs
        /// an error instead of throwing.
        /// </summary>
        [SerializeField] private HudManager _hudManager;
        
        [Header("Settings")]
        [SerializeField] private bool _eventWarnings = true;
        [SerializeField] private string _tabAName = "POINTS";
        [SerializeField] private string _tabBName = "WINS";
        /// <summary>
        /// Thresholds for AddSkillPoints(int): amounts at or above the excellent minimum get the
        /// strongest tab kick, amounts at or above the good minimum get the middle one, and
        /// anything lower gets the smallest.
        /// </summary>
        [SerializeField] private int _skillGoodMin = 10;
        [SerializeField] private int _skillExcellentMin = 50;
        /// <summary>
        /// Same tiering for AddWinPoints(int), applied to the second tab.
        /// </summary>
        [SerializeField] private int _winGoodMin = 10;
        [SerializeField] private int _winExcellentMin = 50;

        /// <summary>
        /// Seconds the UI timer is preset to in Awake; SetTimer can replace the value later.
        /// </summary>
        [SerializeField] private float _countdownTime = 50f;

        [SerializeField] private bool _showScoreboardOnLevelComplete = true;
        [SerializeField] private bool _showHudOnStart = true;
        [SerializeField] private bool _hideCursor = true;

        private static G2_Manager _instance;
        /// <summary>
        /// Holds the win total; the Kills property and the second HUD tab read it.
        /// </summary>
        [SerializeField] private int _killPoints = 0;
        [SerializeField] private int _skillPoints = 0;
        [SerializeField] private G2_UI_Manager _G2_UI_Manager;
        [SerializeField] private G2_LabelPanel _positionLabelPanel;

        /// <summary>
        /// When false, OnWinTriggered stores the slot result without showing the floating text.
        /// </summary>
        [SerializeField] private bool _allowKillPointsDisplay = true;
        [SerializeField] private InputType _controllerType = InputType.G2_Joystick;

        /// <summary>
        /// Proxies the instance field, so reading or writing it before Awake throws.
        /// </summary>
        public static InputType ControllerType { get { return _instance._controllerType; } set { _instance._controllerType = value; } }


        /// <summary>
        /// The result of one slot pull becomes the new win total in OnWinTriggered.
        /// </summary>
        public int GetWin() {
            return G2_SlotMachine.SlotPull();
        }
        public static int Kills { get { return _instance._killPoints; } }
        public static int SkillPoints { get { return _instance._skillPoints; } }
        public static SlotPanelList ScoreList {
            get { return _instance._G2_UI_Manager.ScoreList; }
        }
        /// <summary>
        /// Only raises events and kicks the first tab; the skill total itself changes in the
        /// overload that takes a position. With the default minimums 10 and 50, an amount of 60
        /// fires G2_SkillCollectedExcellent with a 1.5 kick, 20 fires G2_SkillCollectedNormal with
        /// 1.2, and 5 fires G2_SkillCollectedGood with 1.05; G2_SkillCollected fires in every case.
        /// </summary>
        public static void AddSkillPoints(int amount) {
            if (amount >= _instance._skillExcellentMin) {
                TriggerEvent("G2_SkillCollectedExcellent");
                _instance._G2_UI_Manager.TabList[0].Kick(1.5f);
            } else if (amount >= _instance._skillGoodMin) {
                TriggerEvent("G2_SkillCollectedNormal");
                _instance._G2_UI_Manager.TabList[0].Kick(1.2f);
            } else {
                TriggerEvent("G2_SkillCollectedGood");
                _instance._G2_UI_Manager.TabList[0].Kick(1.05f);
            }
            TriggerEvent("G2_SkillCollected");
        }
        /// <summary>
        /// Adds to the running skill total and shows a red "+amount" text at the world position.
        /// </summary>
        public static void AddSkillPoints(int amount, Vector3 position) {
            _instance._skillPoints += amount;
            _instance._G2_UI_Manager.PopText("+" + amount.ToString(), position, Color.red);
        }
        /// <summary>
        /// Mirrors the skill tiering on the second tab using the win minimums; it does not touch
        /// the win total.
        /// </summary>
        public static void AddWinPoints(int amount) {
            if (amount >= _instance._winExcellentMin)
            {
                TriggerEvent("G2_WinCollectedExcellent");
                _instance._G2_UI_Manager.TabList[1].Kick(1.5f);
            }
            else if (amount >= _instance._winGoodMin)
            {
                TriggerEvent("G2_WinCollectedNormal");
                _instance._G2_UI_Manager.TabList[1].Kick(1.2f);
            }
            else
            {
                TriggerEvent("G2_WinCollectedGood");
                _instance._G2_UI_Manager.TabList[1].Kick(1.05f);
            }
            TriggerEvent("G2_WinCollected");
        }
        /// <summary>
        /// Sets the win total to amount, replacing the previous value, and shows a yellow "+amount"
        /// text at position; unlike its one-argument overload this is an instance method.
        /// </summary>
        public void AddWinPoints(int amount, Vector3 position) {
            _killPoints = amount;
            _instance._G2_UI_Manager.PopText("+" + amount.ToString(), position, Color.yellow);
        }
        /// <summary>
        /// Does nothing when no position label is assigned; ShowPosition and HidePosition have no
        /// such check.
        /// </summary>
        public static void SetPosition(int position) {
            if(_instance._positionLabelPanel != null)
                _instance._positionLabelPanel.TextString = position.ToPosition();
        }
        public static void ShowPosition() {
            _instance._positionLabelPanel.ShowPanel();
        }
        public static void HidePosition() {
            _instance._positionLabelPanel.HidePanel();
        }
        /// <summary>
        /// Loads the scene by name; OnLevelExit calls it once the fade-out has finished.
        /// </summary>
        public static void LoadLevel(string level) {
            Application.LoadLevel(level);
        }
        /// <summary>
        /// Stops coroutines on every active MonoBehaviour in the scene, including pending
        /// DelayedInvoke calls on this manager; Update methods keep running.
        /// </summary>
        public static void StopAll() {
            var list = FindObjectsOfType<MonoBehaviour>();
            foreach(var o in list) {
                o.StopAllCoroutines();
            }
        }
        public static void HideAllHudPanels() {
            _instance._G2_UI_Manager.HideAllHudPanels();
        }
        /// <summary>
        /// Runs before any Start, so Start methods, this one included, can use the static API. The
        /// UI manager is searched for only when none is assigned in the Inspector, and its timer is
        /// then preset to the countdown time.
        /// </summary>
        void Awake() {
            _instance = this;
            // Copies the Inspector flag into the event base class's warning switch.
            _showEventWarnings = _eventWarnings;
            if(_G2_UI_Manager == null) {
                _G2_UI_Manager = FindObjectOfType<G2_UI_Manager>();
            }
            if(!_G2_UI_Manager) {
                Debug.LogError("G2_Manager requires one instance of the G2_UI_Manager in the scene.");
            }
            _G2_UI_Manager.Timer.SetTimer(_countdownTime);
        }
        /// <summary>
        /// Binding the tabs through getters means they read SkillPoints and Kills whenever they
        /// refresh. Raising G2_LevelLoaded here reaches OnLevelLoaded, which is already subscribed
        /// in OnEnable and starts the fade-in.
        /// </summary>
        void Start() {
            if (_hudManager != null)
            {
                _hudManager.SetKills(_killPoints);
            } else {
                Debug.LogError("Hud Manger reference is not set in : "+this.name);
            }
            _G2_UI_Manager.TabList[0].TabText = _tabAName;
            _G2_UI_Manager.TabList[0].SetGetter(() => SkillPoints);
            _G2_UI_Manager.TabList[1].TabText = _tabBName;
            _G2_UI_Manager.TabList[1].SetGetter(() => Kills);
            if (_showHudOnStart) {
                ShowHud();
            }
            TriggerEvent("G2_LevelLoaded");
        }
        /// <summary>
        /// Each subscription is paired with an OnDisable unsubscription of the same method group,
        /// so a disabled manager stops reacting to these events.
        /// </summary>
        void OnEnable() {
            StartListening("G2_Checkpoint", OnCheckpoint);
            StartListening("G2_WinTriggered", OnWinTriggered);
            StartListening("G2_SkillTriggered", OnSkillTriggered);
            StartListening("G2_LevelFinished", OnLevelFinished);
            StartListening("G2_LevelLoaded", OnLevelLoaded);
            StartListening("G2_LevelExit", OnLevelExit);
        }
        void OnDisable() {
            StopListening("G2_Checkpoint", OnCheckpoint);
            StopListening("G2_WinTriggered", OnWinTriggered);
            StopListening("G2_SkillTriggered", OnSkillTriggered);
            StopListening("G2_LevelFinished", OnLevelFinished);
            StopListening("G2_LevelLoaded", OnLevelLoaded);
            StopListening("G2_LevelExit", OnLevelExit);
        }
        void Update() {
            
            // The cursor is hidden and locked only while hiding is enabled and the remap menu is
            // closed; in every other case it is shown and free.
            if (_hideCursor && !G2_ControllerRemap.showMenu) {
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
            } else if(G2_ControllerRemap.showMenu) {
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            } else {
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            }
        }
        public static void ResetAll() {
            _instance.Reset();
        }
        /// <summary>
        /// Zeroes both totals; the HUD tabs pick up the zeros through their getters.
        /// </summary>
        public void Reset() {
            _killPoints = 0;
            _skillPoints = 0;
        }
        #region Timer
        public static void StartTimer() {
            // The callbacks are attached before StartTimer runs, so the started one fires.
            _instance._G2_UI_Manager.Timer.OnComplete(()=>{ TriggerEvent("G2_TimerExpired"); })
                                        .OnWarning(()=> { TriggerEvent("G2_TimerWarning"); })
                                        .OnStarted(()=> { TriggerEvent("G2_TimerStarted"); })
                                        .StartTimer();
        }
        public static void SetTimer(float value) {
            _instance._G2_UI_Manager.Timer.SetTimer(value);
        }
        public static void StopTimer() {
            _instance._G2_UI_Manager.Timer.StopTimer();
        }
        #endregion
        #region Countdown
        /// <summary>
        /// Each tick and the completion raise their G2 event first and then call the caller's
        /// action; either action may be null.
        /// </summary>
        public static void StartCountdown(int Count, Action onTick, Action onComplete) {
            _instance._G2_UI_Manager.StartCountdown(Count, ()=> {
                TriggerEvent("G2_CountdownTick");
                if(onTick != null) {
                    onTick();
                }
            }, ()=> {
                TriggerEvent("G2_CountdownComplete");
                if(onComplete != null) {
                    onComplete();
                }
            });
        }
        #endregion
        #region Messages
        /// <summary>
        /// Every panel shown through these methods raises G2_PanelShow and G2_PanelHide on the
        /// shared event bus.
        /// </summary>
        public static void ShowMessage(string message) {
            _instance._G2_UI_Manager.ShowMessage(message).OnHide(()=> { TriggerEvent("G2_PanelHide"); })
                                                            .OnShow(()=>{ TriggerEvent("G2_PanelShow"); });
        }
        /// <summary>
        /// Unlike the other Show methods, this one returns the panel to the caller.
        /// </summary>
        public static UiPanelBase ShowBigMessage(string label1, string label2) {
            return _instance._G2_UI_Manager.ShowBigMessage(label1, label2).OnHide(()=> { TriggerEvent("G2_PanelHide"); })
                                                                        .OnShow(()=>{ TriggerEvent("G2_PanelShow"); });
        }
        public static void HideBigMessage()
        {
            _instance._G2_UI_Manager.HideBigMessage();
        }

        public static void ShowDemoMessage(string label1, string label2)
        {
            _instance._G2_UI_Manager.ShowDemoMessage(label1, label2).OnHide(() => { TriggerEvent("G2_PanelHide"); })
                                                                    .OnShow(()=>{ TriggerEvent("G2_PanelShow"); });

        }
        public static void HideDemoMessage()
        {
            _instance._G2_UI_Manager.HideDemoMessage();
        }
        public static void ShowScoreboard(string header) {
            _instance._G2_UI_Manager.ShowScoreBoard(header).OnHide(()=> { TriggerEvent("G2_PanelHide"); })
                                                          .OnShow(()=>{ TriggerEvent("G2_PanelShow"); });
        }
        public static void HideScoreboard() {
            _instance._G2_UI_Manager.HideScoreBoard();
        }
        /// <summary>
        /// Passes the getter rather than a value, so the score row can read the data later.
        /// </summary>
        public static void AddScorePanel<T>(string title, Getter<T> data) {
            _instance._G2_UI_Manager.ScoreList.AddScorePanel(title, data);
        }
        #endregion
        #region Fade
        /// <summary>
        /// Returns the fade panel so callers can attach a completion callback, as OnLevelExit does.
        /// </summary>
        public static G2_FadePanel FadeIn() {
            return _instance._G2_UI_Manager.FadeIn();
        }
        public static G2_FadePanel FadeOut() {
            return _instance._G2_UI_Manager.FadeOut();
        }
        #endregion
        #region Splash
        public static void ShowSplashScreen() {
            _instance._G2_UI_Manager.ShowSplashScreen();
        }
        public static void ShowSplashScreen(Texture splashImage, string continueText) {
            _instance._G2_UI_Manager.ShowSplashScreen(splashImage, continueText);
        }
        public static void ShowSplashScreen(string continueText) {
            _instance._G2_UI_Manager.ShowSplashScreen(continueText);
        }
        public static void HideSplashScreen() {
            _instance._G2_UI_Manager.HideSplashScreen();
        }
        #endregion
        #region Hud Manager
        public static void ShowHud() {
            _instance._G2_UI_Manager.ShowHud();
        }
        public static void HideHud() {
            _instance._G2_UI_Manager.HideHud();
        }
        #endregion
        #region Event Listeners
        /// <summary>
        /// Ignores the payload, so the sender passed by the spawn point is not used.
        /// </summary>
        public void OnCheckpoint(UnityEventArgs<string> eventArgs) {
            ShowMessage("Checkpoint");
        }
        /// <summary>
        /// A payload, when present, carries the world position as its first element. With no
        /// payload, or with the popup disabled, the slot result is stored silently.
        /// </summary>
        public void OnWinTriggered(UnityEventArgs<string> eventArgs) {
            int win = GetWin();
            if (!_allowKillPointsDisplay)
            {
                _killPoints = win;
            }
            else if (eventArgs.obj != null)
            {
                var pos = (Vector3)eventArgs.obj[0];
                AddWinPoints(win, pos);
            } else {
                _killPoints = win;
            }
        }
        /// <summary>
        /// Expects the amount as the second payload element and the position as the first; the
        /// other branch uses the Player-tagged object's position instead.
        /// </summary>
        public void OnSkillTriggered(UnityEventArgs<string> eventArgs) {
            int skill = (int)eventArgs.obj[1];
            if(eventArgs.obj != null) {
                var pos = (Vector3)eventArgs.obj[0];
                AddSkillPoints(skill, pos);
            } else {
                var player = GameObject.FindGameObjectWithTag("Player");
                AddSkillPoints(skill, player.transform.position);
            }
        }
        /// <summary>
        /// The first payload element is the level name, which becomes the scoreboard header.
        /// </summary>
        public void OnLevelFinished(UnityEventArgs<string> eventArgs) {
            var levelName = (string) eventArgs.obj[0];
            if(_showScoreboardOnLevelComplete) {
                ShowScoreboard(levelName);
            }
        }
        public void OnLevelLoaded(UnityEventArgs<string> eventArgs) {
            FadeIn();
        }
        /// <summary>
        /// The scene load waits until the fade-out completes; StopAll runs right after the fade is
        /// started.
        /// </summary>
        public void OnLevelExit(UnityEventArgs<string> eventArgs) {
            var nextLevel = (string) eventArgs.obj[0];
            FadeOut().OnFadeCompleted(()=> { LoadLevel(nextLevel); });
            StopAll();
        }
        #endregion
        #region Coroutines
        /// <summary>
        /// Runs as a coroutine on this manager, so StopAll or deactivating its GameObject cancels a
        /// pending callback.
        /// </summary>
        public void DelayedInvoke(Action callBack, float delay) {
            StartCoroutine(DelayedInvokeCo(callBack, delay));
        }
        IEnumerator DelayedInvokeCo(Action callBack, float delay) {
            yield return new WaitForSeconds(delay);
            if(callBack != null) {
                callBack();
            }
        }
        #endregion
    }
}
