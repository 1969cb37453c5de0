/*
 * Runs the options panel: it opens and closes the panel with fades, applies the input mode and
 * music choices as soon as a toggle changes, and writes them to stored preferences. The settings
 * button calls ShowHideDisplay, and activating the object triggers OnEnable. OnEnable reads the
 * stored values into the cache and the toggles, then fades in, after which EnableView allows input
 * again. Save and Cancel both close through ShowHideDisplay, with Cancel first reapplying the
 * cached values. The static InputHandler.InputAllowed flag is shared with the rest of the game: it
 * is cleared during every fade and set again when each fade ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// Controls the options screen in its entirety. This script does NOT care about what stage the game is in; that is the job of the UIFlowController.
/// </summary>

public class OptionsScreenManager : MonoBehaviour {

    #region Inspector References

    [SerializeField] Toggle _inputTypeTapToggle;
    [SerializeField] Toggle _inputTypeTiltToggle;
    [SerializeField] Toggle _musicOnToggle;
    [SerializeField] Toggle _musicOffToggle;
    [SerializeField] Button _cancelButton;
    [SerializeField] Button _saveButton;
    [SerializeField] PlayerControl _playerControl;
    [SerializeField] CanvasGroup _canvasGroup;
    /// <summary>
    /// Opens the panel; it stays non-interactable from OnEnable until DisableView, so it cannot
    /// reopen the panel while it is shown.
    /// </summary>
    [SerializeField] Button _settingsButton;

    #endregion

    #region Cached Values

    /// <summary>
    /// Values read from preferences at each opening, which Cancel reapplies; true means tap
    /// (DIRECT) input and music on respectively.
    /// </summary>
    bool _cachedInputModeTapToggleValue;
    bool _cachedMusicEnabledToggleValue;

    #endregion

    #region Unity Lifecycle Methods

    /// <summary>
    /// Subscribes handlers to each assigned control and logs an error for each missing reference,
    /// then hides the panel so it starts closed.
    /// </summary>
    void Awake()
    {
        if (_inputTypeTapToggle == null)
        {
            Debug.LogError("Input type TAP toggle reference is not set in : " + this.name);
        }
        else
        {
            _inputTypeTapToggle.onValueChanged.AddListener(OnInputTypeTapToggled);
        }

        if (_inputTypeTiltToggle == null)
        {
            Debug.LogError("Input type TILT toggle reference is not set in : " + this.name);
        }
        else
        {
            _inputTypeTiltToggle.onValueChanged.AddListener(OnInputTypeTiltToggled);
        }

        if (_musicOnToggle == null)
        {
            Debug.LogError("Music On toggle reference is not set in : " + this.name);
        }
        else
        {
            _musicOnToggle.onValueChanged.AddListener(OnMusicOnToggled);
        }

        if (_musicOffToggle == null)
        {
            Debug.LogError("Music Off toggle reference is not set in : " + this.name);
        }
        else
        {
            _musicOffToggle.onValueChanged.AddListener(OnMusicOffToggled);
        }

        if (_musicOffToggle == null)
        {
            Debug.LogError("Music Off toggle reference is not set in : " + this.name);
        }
        else
        {
            _musicOffToggle.onValueChanged.AddListener(OnMusicOffToggled);
        }

        if (_settingsButton == null)
        {
            Debug.LogError("Settings button reference is not set in : " + this.name);
        }
        else
        {
            _settingsButton.onClick.AddListener(ShowHideDisplay);
        }

        if (_saveButton == null)
        {
            Debug.LogError("Save button reference is not set in : " + this.name);
        }
        else
        {
            _saveButton.onClick.AddListener(OnSaveButtonTapped);
        }

        if (_cancelButton == null)
        {
            Debug.LogError("Cancel button reference is not set in : " + this.name);
        }
        else
        {
            _cancelButton.onClick.AddListener(OnCancelButtonTapped);
        }

        if (_playerControl == null)
        {
            Debug.LogError("PlayerControl inspector reference is not set in : " + this.name);
        }

        // Starting hidden means the first ShowHideDisplay call takes the activate branch, so
        // OnEnable runs the opening sequence.
        if (this.gameObject.activeInHierarchy)
        {
            this.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        if (_inputTypeTapToggle != null && _inputTypeTiltToggle != null && _playerControl != null)
        {
            // A missing key defaults to true, which gives tap input and music on at first run.
            _cachedInputModeTapToggleValue = PlayerPrefsX.GetBool(PlayerPrefsKeys.InputModeTapKey, true);
            _cachedMusicEnabledToggleValue = PlayerPrefsX.GetBool(PlayerPrefsKeys.MusicEnabledKey, true);

            // Setting isOn raises onValueChanged when the value actually changes, so these
            // assignments can also run the toggle handlers.
            _musicOnToggle.isOn = _cachedMusicEnabledToggleValue;
            _musicOffToggle.isOn = !(_cachedMusicEnabledToggleValue);
            _inputTypeTapToggle.isOn = _cachedInputModeTapToggleValue;
            _inputTypeTiltToggle.isOn = !(_cachedInputModeTapToggleValue);

                if (!_cachedMusicEnabledToggleValue)
                {
                    AudioManager.GetManager().MuteMusic = true;
                }
                else
                {
                    AudioManager.GetManager().MuteMusic = false;
                }

            // True maps to DIRECT and false to TILT, the same mapping the tap handler uses.
            _playerControl.InputMode = _cachedInputModeTapToggleValue == true ? PlayerControl.MobileInputMode.DIRECT : PlayerControl.MobileInputMode.TILT;
        }
        else
        {
            Debug.LogError("Required references not properly set! Cannot proceed with Options Screen Initialization!");
        }

        // Blocks input, including ShowHideDisplay, until the fade-in finishes and EnableView lifts
        // the block.
        InputHandler.InputAllowed = false;

        if (_canvasGroup != null)
        {
            // Reset to transparent so each opening fades in from zero; the 1 second fade starts
            // after a 0.01 s delay and calls EnableView when done.
            _canvasGroup.alpha = 0f;

            _canvasGroup.DOFade(1, 1f).SetDelay(0.01f).OnComplete(EnableView);
        }

        if (_settingsButton != null)
        {
            _settingsButton.interactable = false;
        }
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Toggles drop every runtime listener on their onValueChanged, while buttons remove only this
    /// component's handlers.
    /// </summary>
    void OnDestroy()
    {
        if (_inputTypeTapToggle != null)
        {
            _inputTypeTapToggle.onValueChanged.RemoveAllListeners();
        }

        if (_inputTypeTiltToggle != null)
        {
            _inputTypeTiltToggle.onValueChanged.RemoveAllListeners();
        }

        if (_musicOnToggle != null)
        {
            _musicOnToggle.onValueChanged.RemoveAllListeners();
        }

        if (_musicOffToggle != null)
        {
            _musicOffToggle.onValueChanged.RemoveAllListeners();
        }

        if (_settingsButton != null)
        {
            _settingsButton.onClick.RemoveListener(ShowHideDisplay);
        }

        if (_cancelButton != null)
        {
            _cancelButton.onClick.RemoveListener(OnCancelButtonTapped);
        }

        if (_saveButton != null)
        {
            _saveButton.onClick.RemoveListener(OnSaveButtonTapped);
        }
    }

    #endregion

    #region Private: Helper Methods

    /// <summary>
    /// The input mode follows this toggle alone: true stores tap and sets DIRECT, while false
    /// stores false and sets TILT. The value is stored at once, and Save only commits PlayerPrefs.
    /// </summary>
    void OnInputTypeTapToggled(bool toggleValue)
    {
        PlayerPrefsX.SetBool(PlayerPrefsKeys.InputModeTapKey, toggleValue);

        if (_playerControl != null)
        {
            _playerControl.InputMode = toggleValue == true ? PlayerControl.MobileInputMode.DIRECT : PlayerControl.MobileInputMode.TILT;
        }
    }

    void OnInputTypeTiltToggled(bool toggleValue)
    {
    }

    /// <summary>
    /// Stores the music choice and sets the mute state from it (false mutes, true unmutes), so the
    /// change is heard while the panel is still open.
    /// </summary>
    void OnMusicOnToggled(bool toggleValue)
    {
        PlayerPrefsX.SetBool(PlayerPrefsKeys.MusicEnabledKey, toggleValue);

            if (!toggleValue)
            {

                AudioManager.GetManager().MuteMusic = true;
            }
            else
            {
                AudioManager.GetManager().MuteMusic = false;
            }
    }
    
    void OnMusicOffToggled(bool toggleValue)
    {
    }

    void OnCancelButtonTapped()
    {
        // Restores the stored choices, the input mode and the music mute state to what they were
        // when the screen opened.
        OnInputTypeTapToggled(_cachedInputModeTapToggleValue);
        // Music is restored with the same mute mapping OnMusicOnToggled uses, without going
        // through the toggle.
        PlayerPrefsX.SetBool(PlayerPrefsKeys.MusicEnabledKey, _cachedMusicEnabledToggleValue);


            if (!_cachedMusicEnabledToggleValue)
            {

                AudioManager.GetManager().MuteMusic = true;
            }
            else
            {
                AudioManager.GetManager().MuteMusic = false;
            }

        // Closes the panel; the toggles keep their shown states until OnEnable reloads them at the
        // next opening.
        ShowHideDisplay();
    }

    /// <summary>
    /// Choices were already stored and applied by the toggle handlers; this writes PlayerPrefs to
    /// disk before closing.
    /// </summary>
    void OnSaveButtonTapped()
    {
        PlayerPrefs.Save();

        ShowHideDisplay();
    }

    /// <summary>
    /// Opens or closes the panel depending on whether it is active. Calls are ignored while
    /// InputAllowed is false, which covers every fade, and when no canvas group is assigned.
    /// </summary>
    void ShowHideDisplay()
    {
        if (InputHandler.InputAllowed && _canvasGroup != null)
        {
            InputHandler.InputAllowed = false;

            if (this.gameObject.activeInHierarchy)
            {
                    // Fades out over 0.5 s; DisableView deactivates the object only after the fade
                    // has finished.
                    _canvasGroup.DOFade(0, 0.5f).OnComplete(DisableView);
            }
            else
            {
                // Activating runs OnEnable, which loads the settings and starts the fade-in.
                this.gameObject.SetActive(true);
            }

        }
    }

    void EnableView()
    {
        InputHandler.InputAllowed = true;
    }

    /// <summary>
    /// Re-enables the settings button before deactivating, then allows input again.
    /// </summary>
    void DisableView()
    {
        if (_settingsButton != null)
        {
            _settingsButton.interactable = true;
        }

        this.gameObject.SetActive(false);
        InputHandler.InputAllowed = true;
    }

    #endregion

    #region Public: Utility Methods

    #endregion

    #region Public: Events

    #endregion
}
