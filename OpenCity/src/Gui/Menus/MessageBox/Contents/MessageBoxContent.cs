using AwesomeEngine.Gui.Components;

namespace OpenCity.Gui.Menus.MessageBox.Contents
{
    /// <summary>
    /// What a message box shows.
    /// </summary>
    public class MessageBoxContent : GuiComponent
    {
        /// <summary>
        /// Closes the box, then runs the handler, which may show another box.
        /// </summary>
        protected void FireButtonEvent(ButtonClickedHandler handler)
        {
            global::OpenCity.Gui.MessageBox.MessageBox.Instance.Close();
            if (handler != null) handler(this);
        }
    }
}
