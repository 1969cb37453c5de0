/*
 * Drives an end-of-round score panel with two views that share one screen area: the last-round
 * breakdown and a ten-entry high-score table, switched by a single button. PopulateView must run
 * first, because it writes the breakdown texts and stores the score list and current score that
 * ShowHighScores reads later. Each press swaps the button's click handler between ShowHighScores
 * and ShowLastRoundScores, and the label names the view the next press will open. Views are
 * switched only by CanvasGroup alpha, and the tween animation plays only while the high-score view
 * is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScoreScreenManager : MonoBehaviour
{
    [SerializeField] private Text _killsScore;
    [SerializeField] private Text _killsCount;
    [SerializeField] private Text _distanceScore;
    [SerializeField] private Text _distanceGoals;
    [SerializeField] private Text _distanceTraveled;
    [SerializeField] private Text _playerCurrentScore;
    [SerializeField] private GameObject _highScoreBottomText;
    [SerializeField] private Text _hiScoreButtonText;
    [SerializeField] private Button _highScoreButton;
    [SerializeField] private Button _watchAdButton;
    [SerializeField] private CanvasGroup _lastRoundScoreCanvas;
    [SerializeField] private CanvasGroup _highScoresCanvas;
    [SerializeField] private Text[] _highScoresText;
    [SerializeField] private Text _highScoresBottomMessageText;
    [SerializeField] private DOTweenAnimation _tweenAnimation;
    /// <summary>
    /// Score list passed to PopulateView. The code treats index 0 as the lowest entry that still
    /// counts as a high score and the last index as the top score.
    /// </summary>
    private int[] _highScores;
    /// <summary>
    /// Set once the high-score table has been written, so later toggles don't rewrite it. It is
    /// cleared only in OnDisable, so the next enable fills the table again.
    /// </summary>
    private bool _populated;
    /// <summary>
    /// Stays -1 until PopulateView stores the round's score.
    /// </summary>
    private int _playerCurrentScoreValue = -1;
    private readonly string _highScoresButtonTextContent = "High Scores";
    private readonly string _lastRoundButtonTextContent = "Last Round";
    private readonly string _bottomMessageNewHighestScore = "NEW HIGH SCORE!";
    private readonly string _bottomMessageNewHighScore = "YOUR NEW HIGH SCORE : ";
    private readonly string _bottomMessageNoHighScore = "YOUR SCORE : ";

    void Awake()
    {
        if(_tweenAnimation != null)
        {
            // Paused at start so the animation doesn't run before the high-score view is opened.
            _tweenAnimation.DOPause();
        }
    }

    void OnEnable()
    {
        if(_highScoreButton != null)
        {
            // The panel always opens on the last-round view, so the button starts out offering the
            // high scores.
            _highScoreButton.onClick.AddListener(ShowHighScores);
            if(_hiScoreButtonText != null)
            {
                _hiScoreButtonText.text = _highScoresButtonTextContent;
            }
        }

        if(_lastRoundScoreCanvas != null)
        {
            _lastRoundScoreCanvas.alpha = 1.0f;
        }
        if(_highScoresCanvas != null)
        {
            _highScoresCanvas.alpha = 0.0f;
        }
    }

    void OnDisable()
    {
        if(_highScoreButton != null)
        {
            // Also drops whichever of the two swapped handlers is attached, so OnEnable can add
            // ShowHighScores again without doubling it.
            _highScoreButton.onClick.RemoveAllListeners();
        }
        if(_tweenAnimation != null)
        {
            _tweenAnimation.DOPause();
        }

        _populated = false;
    }

    public void PopulateView(bool EnableWatchAdButton, int killsScore, int killsCount, int distanceScore, int distanceGoals, int distanceTraveled, int playerCurrentScore, int highScore, int[] highScores)
    {
        if (_killsScore != null && _killsCount != null && _distanceScore != null && _distanceGoals != null && 
            _distanceTraveled != null && _playerCurrentScore != null && _highScoreBottomText != null)
        {
            _killsScore.text = killsScore.ToString();
            _killsCount.text = killsCount.ToString();
            _distanceScore.text = distanceScore.ToString();
            _distanceGoals.text = distanceGoals.ToString();
            _distanceTraveled.text = distanceTraveled.ToString();
            _playerCurrentScore.text = playerCurrentScore.ToString();

            _highScores = highScores;
            _playerCurrentScoreValue = playerCurrentScore;

            // Shows the high-score note when the score reaches at least the lowest entry. With
            // entries starting at 300, a score of 300 shows it and 299 hides it. A null or empty
            // list hides it.
            if(_highScores != null && _highScores.Length > 0 && _playerCurrentScoreValue >= _highScores[0])
            {
                _highScoreBottomText.SetActive(true);
            }
            else
            {
                _highScoreBottomText.SetActive(false);
            }
        }

        if(_watchAdButton != null)
        {
            // Visibility follows the caller's flag on every call, even when the score texts were
            // not written.
            _watchAdButton.gameObject.SetActive(EnableWatchAdButton);
        }
    }

    private void ShowHighScores()
    {
        if(_highScoreButton != null)
        {
            // Swap the handler so the next click returns to the last-round view.
            _highScoreButton.onClick.RemoveListener(ShowHighScores);
            _highScoreButton.onClick.AddListener(ShowLastRoundScores);
            if(_hiScoreButtonText != null)
            {
                _hiScoreButtonText.text = _lastRoundButtonTextContent;
            }
        }

        if(_highScoresCanvas != null)
        {
            _highScoresCanvas.alpha = 1.0f;
        }
        if(_lastRoundScoreCanvas != null)
        {
            _lastRoundScoreCanvas.alpha = 0.0f;
        }

        // The table is written only when exactly ten scores are present and it hasn't been written
        // since the last enable.
        if(_populated == false && _highScoresText != null && _highScoresBottomMessageText != null && _highScores != null && _highScores.Length == 10)
        {
            _populated = true;

            int length = _highScores.Length;

            for(int i = 0; i < length; ++i)
            {
                _highScoresText[i].color = Color.green;
                // Rows are filled in reverse. With ten entries, row 0 shows _highScores[9] and row
                // 9 shows _highScores[0], so the top score comes first.
                _highScoresText[i].text = _highScores[length - i - 1].ToString();
                // Rows equal to the player's score are drawn white instead of green. If the value
                // appears more than once, every matching row is highlighted.
                if (_playerCurrentScoreValue == _highScores[length - i - 1])
                {
                    _highScoresText[i].color = Color.white;
                }
            }

            // Checked in order. Matching the top entry gives the plain headline. Otherwise,
            // reaching the lowest entry shows the score in green, and anything else shows it in
            // red. With entries 300 to 900 and a score of 500, the message is "YOUR NEW HIGH SCORE
            // : 500" in green.
            if (_playerCurrentScoreValue == _highScores[_highScores.Length - 1])
            {
                _highScoresBottomMessageText.text = _bottomMessageNewHighestScore;
                _highScoresBottomMessageText.color = Color.green;
            }
            else if (_playerCurrentScoreValue >= _highScores[0])
            {
                _highScoresBottomMessageText.text = _bottomMessageNewHighScore + _playerCurrentScoreValue.ToString();
                _highScoresBottomMessageText.color = Color.green;
            }
            else
            {
                _highScoresBottomMessageText.text = _bottomMessageNoHighScore + _playerCurrentScoreValue.ToString();
                _highScoresBottomMessageText.color = Color.red;
            }
        }

        if (_tweenAnimation != null)
        {
            _tweenAnimation.DOPlay();
        }
    }

    private void ShowLastRoundScores()
    {
        if(_highScoreButton != null)
        {
            _highScoreButton.onClick.RemoveListener(ShowLastRoundScores);
            _highScoreButton.onClick.AddListener(ShowHighScores);
            if(_hiScoreButtonText != null)
            {
                _hiScoreButtonText.text = _highScoresButtonTextContent;
            }

            if (_highScoresCanvas != null)
            {
                _highScoresCanvas.alpha = 0.0f;
            }
            if(_lastRoundScoreCanvas != null)
            {
                _lastRoundScoreCanvas.alpha = 1.0f;
            }
        }

        if (_tweenAnimation != null)
        {
            // Pausing stops the animation while its view is hidden. DOPlay resumes it on the next
            // switch to the high scores.
            _tweenAnimation.DOPause();
        }
    }
}
