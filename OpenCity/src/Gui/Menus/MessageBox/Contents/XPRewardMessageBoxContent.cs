using AwesomeEngine.Gui.Components;
using UnityEngine;

namespace OpenCity.Gui.Menus.MessageBox.Contents
{
    /// <summary>
    /// The XP gained in a race and the level after it.
    /// </summary>
    public class XPRewardMessageBoxContent : MessageBoxContent
    {
        public TextMesh TextXPGained;
        public TextMesh TextLevel;
        public Button ButtonOK;

        private void Awake()
        {
            ButtonOK.OnClicked += sender => FireButtonEvent(null);
        }

        public void SetReward(int xpGained, int level)
        {
            TextXPGained.text = "+" + xpGained + " XP";
            TextLevel.text = "Level " + level;
        }
    }
}
