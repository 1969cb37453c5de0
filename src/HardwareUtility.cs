/*
 * Shows frame time and frame rate in a UI text, refreshed once per update interval of real time
 * and coloured red, yellow or green by speed; with display off, the object destroys itself on
 * wake, otherwise it persists across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class HardwareUtility : MonoBehaviour {
    private float _nextUpdate;

    [SerializeField] private Text _fpsText;
    [SerializeField] private bool _displayFPS;
    [SerializeField] private float _updateInterval = .5f;

    private void Awake() {
        if (!_displayFPS) {
            Destroy (gameObject);
        }else if (_displayFPS) {
            DontDestroyOnLoad(gameObject);
        }

        _nextUpdate = Time.realtimeSinceStartup;
    }

    private void Update() {
        if (Time.realtimeSinceStartup > _nextUpdate) {
            var fps = 1.0f / Time.smoothDeltaTime;
            // Clamping keeps the division finite; e.g. 50 FPS gives 1000 / 50 = 20.0 MS.
            var ms = 1000.0f / Mathf.Max (fps, .00001f);
              if(_fpsText != null) { 
                _fpsText.text = ms.ToString ("f1") + " MS " + fps.ToString("f2") + " FPS";
                if (fps < 10) {
                    _fpsText.color = Color.red;
                }
                else if (fps < 30) {
                    _fpsText.color = Color.yellow;
                }
                else {
                    _fpsText.color = Color.green;
                }
            }
            _nextUpdate = Time.realtimeSinceStartup + _updateInterval;
        }
    }
}
