/*
 * Animates a UI panel in and out by sliding its anchored position and fading a CanvasGroup with
 * SimpleTweener tweens. Init caches the RectTransform, the CanvasGroup (adding one if absent) and
 * the rest position and scale, and every show, hide and kick runs it first if it has not run yet.
 * ShowPanel slides in from the left of the rest position and fades in, while HidePanel slides on
 * to the right and fades out, then deactivates the object when the tween chosen for completion
 * ends. A positive panel duration makes ShowPanel hide the panel again on its own, and Kick pulses
 * the scale.
 */
using ALLATRO.SimpleTween;
using System.Collections;
using UnityEngine;


public class UiPanelBase : MonoBehaviour
{
	/// <summary>
	/// Init sets the GameObject's active state to this value, so a panel with it false stays hidden
	/// until ShowPanel activates it.
	/// </summary>
	[SerializeField] private bool _startActive;
    [SerializeField] private bool _showOnEnable;
    /// <summary>
    /// Slide distance in canvas units: a show starts this far left of the rest position and a hide
    /// ends this far right of it.
    /// </summary>
    [SerializeField] private float _xOffset = 400.0f;
    [SerializeField] protected float _duration = 1.0f;
    [SerializeField] private Vector3 _kickScale = new Vector3(1.5f, 1.5f, 1.5f);
    [SerializeField] private float _kickDuration = 0.2f;
    /// <summary>
    /// Seconds a shown panel stays up before HidePanel is called for it; zero or less turns the
    /// auto-hide off.
    /// </summary>
    [SerializeField] private float _panelDuration;

    [SerializeField] private bool _tweenPosition = true;
    [SerializeField] private bool _tweenAlpha = true;

    private RectTransform _rect;
    private CanvasGroup _canvasGroup;
    private Callback _OnCompleted;
    private System.Action _onShow;
    private System.Action _onHide;
    private Tween _alphaTween;
    private Tween _positionTween;
    /// <summary>
    /// Rest position captured in Init; every slide starts or ends here.
    /// </summary>
    private Vector2 _startPos;
    private Vector3 _startLocalScale;
    private Tween _enableTween;
    private bool _isShowing;
    private bool _init;
    private Tween _panelDurationTween;
    /// <summary>
    /// Only EnablePanel and DisablePanel change this; nothing else in the class reads it.
    /// </summary>
    private bool _panelEnabled = true;

    public bool PanelEnabled { get { return _panelEnabled; } }

    /// <summary>
    /// Fetched lazily; Unity's bool test on a component also fails for a destroyed one, so the
    /// getter fetches again in that case.
    /// </summary>
    public RectTransform Rect
    {
        get
        {
            if (!_rect)
            {
                _rect = GetComponent<RectTransform>();
            }

            return _rect;
        }
    }

    public CanvasGroup CanvasGroup
    {
        get
        {
            if (!_canvasGroup)
            {
                _canvasGroup = GetComponent<CanvasGroup>();
            }

            return _canvasGroup;
        }
    }

    public bool isShowing { get { return _isShowing; } }

	void Start()
	{
		if(!_init)
		{
            Init();
        }
    }

	/// <summary>
	/// Attaches to whichever position tween was created last, so it belongs after ShowPanel in a
	/// chain; with no position tween the callback is silently dropped.
	/// </summary>
	public virtual UiPanelBase OnCompleted(Callback callback)
    {
        if(_positionTween != null)
        {
            _positionTween.OnCompleted(() => { callback(); OnPanelShowed(); });
        }
        return this;
    }

	protected virtual void OnEnable()
	{
        if (_showOnEnable)
        {
            ShowPanel();
        }
    }

    protected virtual void OnDisable()
    {
    }

    /// <summary>
    /// Captures the rest position and scale once; later slides and kicks are all measured from
    /// these values.
    /// </summary>
    public virtual void Init()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        if (!_canvasGroup)
        {
            _canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
        _rect = GetComponent<RectTransform>();
        _startPos = _rect.anchoredPosition;
        _startLocalScale = transform.localScale;

        gameObject.SetActive(_startActive);

        _init = true;
    }

	public virtual UiPanelBase ShowPanel() 
    {
        if (!_init)
        {
            Init();
        }

        // Stops the tweens of a show or hide still in progress so the new ones don't fight them,
        // and the timer of an earlier show.
        SimpleTweener.RemoveTween(_alphaTween);
        SimpleTweener.RemoveTween(_positionTween);
        SimpleTweener.RemoveTween(_panelDurationTween);

        gameObject.SetActive(true);
        // Alpha starts at zero only when a fade-in follows; without one the panel appears fully
        // opaque at once.
        _canvasGroup.alpha = _tweenAlpha ? 0.0f : 1.0f;
        
        Tween tween = null;

        if(_tweenPosition)
        {
            // Example: rest position (0, 0) and offset 400 give a slide from (-400, 0) to (0, 0)
            // over _duration seconds.
            _positionTween = SimpleTweener
                .AddTween<Vector2>(() => new Vector2(_startPos.x - _xOffset, _startPos.y)
                                 , x => _rect.anchoredPosition = x
                                 , _startPos
                                 , _duration)
                 .Ease(Easing.EaseOut);

            tween = _positionTween;
        }

        if(_tweenAlpha)
        {
            _alphaTween = SimpleTweener
                .AddTween<float>(() => 0.0f
                               , x => _canvasGroup.alpha = x
                               , 1.0f
                               , _duration)
                .Ease(Easing.EaseIn);

            // With both tweens running, the alpha tween gets the completion callback; both use
            // _duration, so they end together.
            tween = _alphaTween;

        }

        // With position and alpha tweening both off, OnPanelShowed is never called from here.
        if(tween != null)
        {
            tween.OnCompleted(OnPanelShowed);
        }

        _isShowing = true;

        if(_onShow != null)
        {
            _onShow();
        }
       
        if (_panelDuration > 0.0f)
        {
            // The int tween animates a throwaway variable from 0 to 0; it serves only as a timer
            // whose completion calls HidePanel after _panelDuration seconds.
            int temp = 0;
            _panelDurationTween = 
                ALLATRO.SimpleTween.SimpleTweener.AddTween<int>(() => 0, x => temp = x, 0, _panelDuration)
                .OnCompleted(() => 
                {
                    HidePanel();
                });
        }

        return this;
    }

    public virtual UiPanelBase HidePanel() 
    {
        if (!_init)
        {
            Init();
        }
        Tween tween = null;

        if (_tweenPosition)
        {
            // Continues the same direction as the show: from (0, 0) to (400, 0) with the example
            // values, so the panel leaves to the right.
            _positionTween = SimpleTweener
                .AddTween<Vector2>(() => _startPos
                                 , x => _rect.anchoredPosition = x
                                 , new Vector2(_startPos.x + _xOffset, _startPos.y)
                                 , _duration)
                 .Ease(Easing.EaseIn);

            tween = _positionTween;
        }

        if (_tweenAlpha)
        {
            _alphaTween = SimpleTweener
                .AddTween<float>(() => 1.0f
                               , x => _canvasGroup.alpha = x
                               , 0.0f
                               , _duration)
                .Ease(Easing.EaseIn);

            tween = _alphaTween;
        }

        if (tween != null)
        {
            // The object is deactivated only when this tween finishes; with both tween flags off,
            // the panel stays active and fully visible.
            tween.OnCompleted(OnPanelHidden);
        }

        if (_onHide != null)
        {
            _onHide();
        }

        _isShowing = false;

        return this;
    }

	/// <summary>
	/// Holds one callback, replacing any earlier one; ShowPanel calls it right after starting its
	/// tweens, not when they finish.
	/// </summary>
	public virtual UiPanelBase OnShow(System.Action callback)
	{
        _onShow = callback;
        return this;
	}

	/// <summary>
	/// Read only by later ShowPanel calls; a panel already showing keeps its current timer.
	/// </summary>
	public virtual UiPanelBase PanelDuration(float panelDuration)
	{
        _panelDuration = panelDuration;
        return this;
	}

	public virtual UiPanelBase OnHide(System.Action callback)
	{
        _onHide = callback;
        return this;
	}

	public virtual void OnPanelShowed()
	{
	}

	/// <summary>
	/// This deactivation is what finally hides the panel after HidePanel; an override that skips it
	/// leaves the object active.
	/// </summary>
	public virtual void OnPanelHidden()
	{
        gameObject.SetActive(false);
    }

    public virtual void Kick()
    {
        Kick(_kickScale);
    }

    /// <summary>
    /// Scales uniformly, e.g. 1.2 becomes (1.2, 1.2, 1.2).
    /// </summary>
    public virtual void Kick(float kickScale)
    {
        Kick(Vector3.one * kickScale);
    }

    /// <summary>
    /// Tweens from the captured rest scale toward kickScale with the kick easing; the tween is not
    /// stored, so nothing in this class removes it early.
    /// </summary>
    public virtual void Kick(Vector3 kickScale)
    {
        if (!_init)
        {
            Init();
        }
        SimpleTweener
                .AddTween<Vector3>(() => _startLocalScale
                                 , x => transform.localScale = x
                                 , kickScale
                                 , _kickDuration)
                .Ease(Easing.EaseKick);
    }

    /// <summary>
    /// Uses the cached field rather than the CanvasGroup property, so Init must already have run.
    /// </summary>
    public virtual void EnablePanel()
    {
        _canvasGroup.alpha = 1.0f;
        _panelEnabled = true;
    }

    /// <summary>
    /// Half alpha is the only visual cue of the disabled state.
    /// </summary>
    public virtual void DisablePanel()
    {
        _canvasGroup.alpha = 0.5f;
        _panelEnabled = false;
    }

    /// <summary>
    /// The coroutine runs on this MonoBehaviour, so deactivating the panel, as OnPanelHidden does,
    /// stops a pending invoke before it fires.
    /// </summary>
    public void DelayedInvoke(System.Action callback, float delay)
    {
        StartCoroutine(DelayedInvokeCo(callback, delay));
    }

    private IEnumerator DelayedInvokeCo(System.Action callback, float delay)
    {
        yield return new WaitForSeconds(delay);
        callback();
    }
}
