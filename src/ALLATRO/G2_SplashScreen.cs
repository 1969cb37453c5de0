/*
 * Splash panel with an image and a continue prompt. The overloads overwrite the image, the text or
 * neither before showing, so the no-argument form reuses whatever was set last.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ALLATRO
{
    public class G2_SplashScreen : UiPanelBase
    {
        [SerializeField]
        private RawImage _spashImageControl;
        [SerializeField]
        private Text _continueTextControl;

        public void ShowSplashScreen()
        {
            ShowPanel();
        }

        public void HideSplashScreen()
        {
            HidePanel();
        }

        public void ShowSplashScreen(Texture splashImage, string continueText)
        {
            _spashImageControl.texture = splashImage;
            _continueTextControl.text = continueText;
            ShowSplashScreen();
        }

        /// <summary>
        /// Leaves the current texture in place and replaces only the prompt.
        /// </summary>
        public void ShowSplashScreen(string continueText)
        {
            _continueTextControl.text = continueText;
            ShowSplashScreen();
        }
    }
}
