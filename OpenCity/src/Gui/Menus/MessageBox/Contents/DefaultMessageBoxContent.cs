/*
 * Fills a message box with text and either an OK button or a Yes and No pair. Each button click
 * closes the box through FireButtonEvent and then runs the matching handler field, which callers
 * assign after SetContent returns.
 */
using AwesomeEngine.Gui.Components;
using UnityEngine;

namespace OpenCity.Gui.Menus.MessageBox.Contents
{
    /// <summary>
    /// A text with OK, or with yes and no.
    /// </summary>
    public class DefaultMessageBoxContent : MessageBoxContent
    {
        public enum MessageBoxOptions
        {
            OK,
            YesNo
        }

        public TextMesh Text;
        public Button ButtonOK;
        public Button ButtonYes;
        public Button ButtonNo;

        public ButtonClickedHandler OnOKClicked;
        public ButtonClickedHandler OnYesClicked;
        public ButtonClickedHandler OnNoClicked;

        private void Awake()
        {
            // The lambdas read the handler fields at click time, so a handler assigned after
            // Awake, for example by a caller of MessageBox.Show, still runs.
            ButtonOK.OnClicked += sender => FireButtonEvent(OnOKClicked);
            ButtonYes.OnClicked += sender => FireButtonEvent(OnYesClicked);
            ButtonNo.OnClicked += sender => FireButtonEvent(OnNoClicked);
        }

        public void SetContent(string text, MessageBoxOptions options)
        {
            Text.text = text;
            ButtonOK.gameObject.SetActive(options == MessageBoxOptions.OK);
            ButtonYes.gameObject.SetActive(options == MessageBoxOptions.YesNo);
            ButtonNo.gameObject.SetActive(options == MessageBoxOptions.YesNo);
        }
    }
}
