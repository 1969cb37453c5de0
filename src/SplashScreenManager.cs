/*
 * Runs a timed splash sequence. A first content group fades in, then fades out while a loading
 * group fades in, after which the scene at build index 1 is loaded additively and the splash fades
 * away. Each step starts from the OnComplete callback of the previous tween, so the tween chain
 * fixes the order. Because the load is additive, the splash camera and objects stay in place until
 * the final fade disables the camera and deactivates this object.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.CrashLog;

public class SplashScreenManager : MonoBehaviour
{
    [SerializeField] private Camera _splashScreenCamera;
    [SerializeField] private CanvasGroup _talleraContent;
    [SerializeField] private CanvasGroup _loadingContent;
    [SerializeField] private Image _background;

    void Awake()
    {
        CrashReporting.Init("YOUR_CRASH_REPORTING_APP_ID", "1.0.1", string.Empty);

        if(_splashScreenCamera == null)
        {
            Debug.LogError("Splash Screen camera reference was not set in : " + name);
        }
        else
        {
            _splashScreenCamera.enabled = true;
        }
        if(_talleraContent == null)
        {
            Debug.LogError("Tallera Content canvas group reference was not set in : " + name);
        }
        else
        {
            _talleraContent.gameObject.SetActive(true);
            // Activated but fully transparent, so the later fades start from invisible.
            _talleraContent.alpha = 0.0f;
        }
        if (_loadingContent == null)
        {
            Debug.LogError("Loading Content canvas group reference was not set in : " + name);
        }
        else
        {
            _loadingContent.gameObject.SetActive(true);
            _loadingContent.alpha = 0.0f;
        }
        if (_background == null)
        {
            Debug.LogError("Background Image reference was not set in : " + name);
        }
        else
        {
            _background.enabled = true;
        }
    }

	void Start ()
    {
	    if(_talleraContent != null)
        {
            // Fades in over 1.5 s after a 0.5 s delay, so the loading step begins about 2 s after
            // Start.
            _talleraContent.DOFade(1.0f, 1.5f).SetDelay(0.5f).SetEase(Ease.InOutQuart).
                OnComplete(()=> ShowLoadingView());
        }
	}

    private void ShowLoadingView()
    {
        if (_talleraContent != null)
        {
            // The delays make the two fades overlap. Measured from this call, the first group
            // fades out from 1.5 s to 3.0 s while the loading group fades in from 2.0 s to 3.5 s.
            // The scene load starts when the loading fade finishes.
            _talleraContent.DOFade(0.0f, 1.5f).SetDelay(1.5f).SetEase(Ease.InOutQuart);
        }

        if(_loadingContent != null)
        {
            _loadingContent.DOFade(1.0f, 1.5f).SetDelay(2.0f).SetEase(Ease.InOutQuart).
                OnComplete(()=>StartCoroutine(LoadMainSceneCoRoutine()));
        }
    }

    IEnumerator LoadMainSceneCoRoutine()
    {
        //Load the main scene asynschronously
        Debug.Log("<color=yellow>Main ZRider scene load started.</color>");
        yield return null;
        yield return new WaitForSeconds(2.0f);
        // Build index 1 is added alongside the splash scene, and completion is polled once per
        // frame.
        AsyncOperation asyncAdditiveSceneLoad = Application.LoadLevelAdditiveAsync(1);
        while (!asyncAdditiveSceneLoad.isDone)
        {
            yield return null;
        }
        Debug.Log("<color=green>Main ZRider scene load complete!</color>");

        FadeOutSplashScene();
    }

    private void FadeOutSplashScene()
    {
        if (_background != null)
        {
            _background.DOColor(Color.clear, 2.0f).SetDelay(1.0f).SetEase(Ease.InOutQuart);
        }
        if(_loadingContent != null)
        {
            // The camera is turned off and this object hidden only when this fade completes, 3 s
            // after this call.
            _loadingContent.DOFade(0.0f, 2.0f).SetDelay(1.0f).SetEase(Ease.InOutQuart)
                .OnComplete(()=> 
                {
                    if (_splashScreenCamera != null)
                    {
                        _splashScreenCamera.enabled = false;
                    }
                    gameObject.SetActive(false);
                });
        }
    }
}
