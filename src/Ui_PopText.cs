/*
 * Shows short floating text over a world position. Spawn clones the object holding this component,
 * parents the clone and calls Pop on it. Pop starts SimpleTweener animations that move the text up
 * or outward, grow it from zero scale and then fade the CanvasGroup, destroying the object when
 * the fade ends. Until then Update projects the stored world position to canvas coordinates every
 * frame through WorldToCanvas, so the text follows that point as the camera moves.
 */
using ALLATRO.SimpleTween;
using UnityEngine;
using UnityEngine.UI;

public static class CanvasExtensions {
  /// <summary>
  /// Maps viewport coordinates (0 to 1) onto the canvas size, then shifts by half so the canvas
  /// centre is the origin. Example: a 1920x1080 canvas and viewport point (0.75, 0.5) give (1440 -
  /// 960, 540 - 540) = (480, 0).
  /// </summary>
  public static Vector2 WorldToCanvas(this Canvas canvas, Vector3 world_position, Camera camera = null) {
      if (camera == null) {
          camera = Camera.main;
      }

      var viewport_position = camera.WorldToViewportPoint(world_position);
      var canvas_rect = canvas.GetComponent<RectTransform>();

      return new Vector2(viewport_position.x * canvas_rect.sizeDelta.x - canvas_rect.sizeDelta.x * 0.5f,
          viewport_position.y * canvas_rect.sizeDelta.y - canvas_rect.sizeDelta.y * 0.5f);
  }
}
public class Ui_PopText : MonoBehaviour
{
    public enum PopType
    {
        Up,
        Explode,
    }
    [SerializeField] private Text _text;
    [SerializeField] private float _animHeight = 50.0f;
    [SerializeField] private float _offsetHight = 50.0f;
    [SerializeField] private float _popDuration = 1.0f;
    [SerializeField] private PopType _popType;
    /// <summary>
    /// When true, Update re-projects the world position each frame; Update reads _rect and _canvas,
    /// which only Pop sets.
    /// </summary>
    [SerializeField] private bool _postionUpdate = true;
    private RectTransform _rect;
    private Vector3 _position;
    private Canvas _canvas;
    private CanvasGroup _canvasGroup;

    public Color MessageColor { set { _text.color = value; } }

    public void Pop(string message, Vector3 position, Canvas canvas)
    {
        _rect = GetComponent<RectTransform>();
        _canvasGroup = GetComponent<CanvasGroup>();
        _canvas = canvas;

        // Without a Text reference nothing animates, so the object is never destroyed by this
        // code.
        if (_text)
        {
            _text.text = message;
            _position = position;

            // Rises from _offsetHight to _animHeight + _offsetHight, e.g. 50 to 100 with the
            // defaults.
            if (_popType == PopType.Up)
            {
                SimpleTweener
                    .AddTween<Vector3>(() => Vector3.up * _offsetHight
                                     , x => _text.rectTransform.localPosition = x
                                     , Vector3.up * (_animHeight + _offsetHight)
                                     , _popDuration)
                    .Ease(Easing.EaseIn);
            }
            else if (_popType == PopType.Explode)
            {
                // Flies toward a random point inside a sphere of radius _animHeight, so the z
                // offset is random too.
                SimpleTweener
                    .AddTween<Vector3>(() => Vector3.zero
                                     , x => _text.rectTransform.localPosition = x
                                     , Random.insideUnitSphere * _animHeight
                                     , _popDuration)
                    .Ease(Easing.EaseOut);
            }

            // The target is read before the tween starts, so the text grows from zero back to its
            // own current scale within the first 20% of the duration.
            SimpleTweener
                .AddTween<Vector3>(() => Vector3.zero
                                 , x => _text.rectTransform.localScale = x
                                 , _text.rectTransform.localScale
                                 , _popDuration * 0.2f)
                .Ease(Easing.EaseIn);
            
            // The fade starts after 25% of the duration and lasts the remaining 75%, so with 1 s
            // it runs from 0.25 s to 1 s, then destroys the object.
            SimpleTweener
                .AddTween<float>(() => 1.0f
                               , x => _canvasGroup.alpha = x
                               , 0.0f
                               , _popDuration * 0.75f)
                .Delay(_popDuration * 0.25f)
                .Ease(Easing.EaseOut)
                .OnCompleted(() => Destroy(gameObject));
        }
    }

	private void Update()
	{
        if (_postionUpdate)
        {
            _rect.anchoredPosition = _canvas.WorldToCanvas(_position);
        }
    }

	/// <summary>
	/// Called on a template: the clone, not this object, gets the colour and runs Pop; SetParent
	/// with false keeps the clone's local layout values under the new parent.
	/// </summary>
	public void Spawn(string message, Transform parent, Vector3 position, Canvas canvas, Color color)
    {
        var go = Instantiate( gameObject);
        var popText = go.GetComponent<Ui_PopText>();
        popText.MessageColor = color;
        var rect = go.gameObject.GetComponent<RectTransform>();
        rect.SetParent(parent, false);
        popText.Pop(message, position, canvas);
    }
}
