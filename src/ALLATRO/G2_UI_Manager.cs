/*
 * Central hub for the screen-space UI: it holds serialized references to each panel and forwards
 * show and hide calls to them, several returning the panel for chaining. It also spawns coin and
 * skill sprites at a world point and tweens them to the score labels of the tab list, and it pops
 * text over the HUD. The parent Canvas is cached in Start, so AnimateCoinToWin,
 * AnimatePointToSkill and PopText need Start to have run.
 */
using UnityEngine;
using ALLATRO.SimpleTween;
using System;
using PelleRex.Utilities;

namespace ALLATRO
{
    public class G2_UI_Manager : MonoBehaviour
    {
        /// <summary>
        /// Duration in seconds of each sprite flight in AnimateToTab.
        /// </summary>
        [SerializeField]
        private float _animDuration = 0.5f;

        [SerializeField]
        private float _popHeightOffset = 100;

        /// <summary>
        /// Used by both FadeIn and FadeOut.
        /// </summary>
        [SerializeField]
        private float _fadeDuration = 1;

        /// <summary>
        /// AnimatePointToSkill flies to index 0 and AnimateCoinToWin to index 1, so the array needs
        /// at least two entries.
        /// </summary>
        [SerializeField]
        private G2_UI_Tab[] _tabList;

        [SerializeField]
        private GameObject _coinSpritePrefab;

        [SerializeField]
        private GameObject _skillSpritePrefab;

        [SerializeField]
        private G2_UI_Timer _timer;

        [SerializeField]
        private Ui_PopText _popTextPrefab;

        [SerializeField]
        private UiPanelBase _hudPanel;

        [SerializeField]
        private G2_CountdownUi _countdownUi;

        [SerializeField]
        private G2_MessageUi _messageUi;

        [SerializeField]
        private G2_BigMessage _bigMessageUi;

        [SerializeField]
        private G2_BigMessage _demoMessageUi;

        [SerializeField]
        private G2_FadePanel _fadePanelUi;

        [SerializeField]
        private G2_ScoreBoard _scoreBoard;

        [SerializeField]
        private G2_SplashScreen _splashScreen;


        private Canvas _canvas;

        private static G2_UI_Manager _instance;

        /// <summary>
        /// Lazily found with FindObjectOfType and cached. The test uses Unity's overloaded null
        /// check, so a destroyed manager is looked up again.
        /// </summary>
        private static G2_UI_Manager Instance
        {
            get
            {
                if (_instance)
                    return _instance;
                _instance = FindObjectOfType<G2_UI_Manager>();
                return _instance;
            }
        }

        public G2_UI_Tab[] TabList
        {
            get
            {
                return _tabList;
            }
        }

        public SlotPanelList ScoreList
        {
            get
            {
                return _scoreBoard.SlotPanelList;
            }
        }   

        void Start()
        {
            _canvas = GetComponentInParent<Canvas>();
        }

        public G2_UI_Timer Timer
        {
            get
            {
                return _timer;
            }
        }

        /// <summary>
        /// Places the sprite at the canvas point of worldPosition and sizes it by distance from
        /// Camera.main. The scale falls linearly from 1 at 0 units to 0 at 30 units or more, so a
        /// point 15 units away starts at half size. Position and scale then tween linearly over
        /// duration: the sprite moves to toPosition while growing back to its spawned scale.
        /// </summary>
        private void AnimateToTab(RectTransform rect, Vector3 worldPosition, Vector3 toPosition, float duration, Action onComplete)
        {
            rect.anchoredPosition = _canvas.WorldToCanvas(worldPosition);
            var distanceToCam = Vector3.Distance(Camera.main.transform.position, worldPosition);
            var _startScale = Vector3.one * Mathf.Lerp(1, 0, Mathf.InverseLerp(0, 30, distanceToCam));

            SimpleTweener.AddTween(() => rect.position, x => rect.position = x, toPosition, duration).Ease(Easing.EaseLinear).OnCompleted(delegate
            {
                // onComplete is invoked without a null check, so callers must pass a delegate.
                onComplete();
            });
            // rect.localScale is read once when this tween is added, before anything writes it. It
            // is therefore the spawned sprite's own scale and serves as the end value.
            SimpleTweener.AddTween(() => _startScale, x => rect.localScale = x, rect.localScale, duration).Ease(Easing.EaseLinear);
        }

        public void AnimateCoinToWin(Vector3 worldPosition, Action onComplete)
        {
            // The prefab must carry a RectTransform. Parenting with worldPositionStays false keeps
            // its local layout under the manager.
            RectTransform _startRect = (Instantiate(_coinSpritePrefab, worldPosition, Quaternion.identity) as GameObject).GetComponent<RectTransform>();
            _startRect.SetParent(transform, false);
            AnimateToTab(_startRect, worldPosition, _tabList[1].TargetTransform.position, _animDuration, onComplete);
        }

        public void AnimatePointToSkill(Vector3 worldPosition, Action onComplete)
        {
            RectTransform _startRect = (Instantiate(_skillSpritePrefab, worldPosition, Quaternion.identity) as GameObject).GetComponent<RectTransform>();
            _startRect.SetParent(transform, false);
            AnimateToTab(_startRect, worldPosition, _tabList[0].TargetTransform.position, _animDuration, onComplete);
        }


        /// <summary>
        /// Pops a score message from the specified world position
        /// </summary>
        /// <param name="message">The text of the message you want to spawn</param>
        /// <param name="worldPosition">The position in world space where you want the text to pop from</param>
        /// <param name="color">Color of text</param>
        public void PopText(string message, Vector3 worldPosition, Color color)
        {
            if (_popTextPrefab != null)
            {
                 // Popped text is parented under the HUD panel and placed using the cached canvas.
                 _popTextPrefab.Spawn(message, _hudPanel.transform, worldPosition, _canvas, color);
            }
        }

        public void StartCountdown(int Count, Action onTick, Action onComplete)
        {
            // The delay is fixed at 0, so the countdown text appears and the ticks begin at once.
            _countdownUi.StartCountdown(Count, 0, onTick, onComplete);
        }

        public G2_MessageUi ShowMessage(string message)
        {
            // Always passes a two-second duration to G2_MessageUi.
            return _messageUi.ShowMessage(message, 2);
        }

        public UiPanelBase ShowScoreBoard(string header)
        {
            // The header text is set before showing so it is already in place when the header
            // panel appears.
            _scoreBoard.SetHeader(header);
            return _scoreBoard.ShowPanel();
        }

        public void HideScoreBoard()
        {
            _scoreBoard.HidePanel();
        }

        public G2_BigMessage ShowBigMessage(string label1, string label2)
        {
            return _bigMessageUi.ShowMessage(label1, label2);
        }

        public void HideBigMessage()
        {
            _bigMessageUi.HidePanel();
        }

        public G2_BigMessage ShowDemoMessage(string label1, string label2)
        {
            return _demoMessageUi.ShowMessage(label1, label2);
        }
        public void HideDemoMessage()
        {
            _demoMessageUi.HidePanel();
        }

        /// <summary>
        /// FadeIn lowers the fade panel's alpha to 0, and FadeOut raises it to 1.
        /// </summary>
        public G2_FadePanel FadeIn()
        {
            return _fadePanelUi.FadeIn(_fadeDuration);
        }

        public G2_FadePanel FadeOut()
        {
            return _fadePanelUi.FadeOut(_fadeDuration);
        }

        public void ShowHud()
        {
            _hudPanel.ShowPanel();
        }

        public void HideHud()
        {
            _hudPanel.HidePanel();
        }

        public void ShowSplashScreen()
        {
            _splashScreen.ShowSplashScreen();
        }

        public void ShowSplashScreen(Texture splashImage, string continueText)
        {
            _splashScreen.ShowSplashScreen(splashImage, continueText);
        }

        public void ShowSplashScreen(string continueText)
        {
            _splashScreen.ShowSplashScreen(continueText);
        }

        public void HideSplashScreen()
        {
            _splashScreen.HideSplashScreen();
        }

        public void HideAllHudPanels()
        {
            // GetComponentsInChildren without includeInactive returns only panels on active
            // objects, so panels already deactivated are skipped.
            UiPanelBase[] activePanels = gameObject.GetComponentsInChildren<UiPanelBase>();
            for (int i = 0; i < activePanels.Length; i++)
            {
                activePanels[i].HidePanel();
            }
        }

        /// <summary>
        /// Rows added here appear one after another when the score board is shown, through the
        /// chaining in SlotPanelList.
        /// </summary>
        public void AddScorePanel<T>(string title, Getter<T> data)
        {
            ScoreList.AddScorePanel<T>(title, data);
        }
    }
}
