using UnityEngine;

namespace AwesomeEngine.Gui.Menu
{
    /// <summary>
    /// A screen on MenuManager's stack. It sends no Unity messages of its own.
    /// </summary>
    public class Menu : MonoBehaviour
    {
        /// <summary>
        /// The back key leaves a menu with this set on the stack.
        /// </summary>
        protected internal bool disableBackButton;

        public virtual void OnStacked()
        {
        }

        public virtual void OnUnstacked()
        {
        }
    }
}
