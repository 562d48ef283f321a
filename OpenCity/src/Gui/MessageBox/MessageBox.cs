/*
 * Shows one piece of content at a time over the GUI. Show instantiates a content prefab under
 * ContentRoot and activates Root, after first closing and destroying any content already shown.
 * Close destroys the content and hides Root. The default-content overload fills in the text and
 * buttons. Content buttons call Close through the singleton before running their handler, so a
 * handler can open a new box without that box being destroyed.
 */
using AwesomeEngine.Core.Managers;
using OpenCity.Gui.Menus.MessageBox.Contents;
using OpenCity.Shop;
using UnityEngine;

namespace OpenCity.Gui.MessageBox
{
    /// <summary>
    /// An overlay over the menus, not a menu on the stack: its background takes every tap that
    /// does not reach its content.
    /// </summary>
    public class MessageBox : Manager<MessageBox>
    {
        public GameObject Root;
        public Transform ContentRoot;
        public DefaultMessageBoxContent DefaultContentPrefab;

        public MessageBoxContent MessageBoxContent { get; private set; }

        public bool IsActive
        {
            get { return Root.activeSelf; }
        }

        private void Awake()
        {
            // Hidden until the first Show, so IsActive starts false.
            Root.SetActive(false);
        }

        public static DefaultMessageBoxContent Show(string text, DefaultMessageBoxContent.MessageBoxOptions options)
        {
            DefaultMessageBoxContent content = Show(Instance.DefaultContentPrefab);
            content.SetContent(text, options);
            return content;
        }

        /// <summary>
        /// Shows a copy of the content, in place of any shown before.
        /// </summary>
        public static T Show<T>(T contentPrefab) where T : MessageBoxContent
        {
            MessageBox messageBox = Instance;
            messageBox.Close();
            T content = Instantiate(contentPrefab);
            // The copy is parented before localPosition is zeroed, so it sits at ContentRoot's
            // origin.
            content.transform.parent = messageBox.ContentRoot;
            content.transform.localPosition = Vector3.zero;
            messageBox.MessageBoxContent = content;
            messageBox.Root.SetActive(true);
            return content;
        }

        public static void ShowInsufficientCurrency(CurrencyType currencyType)
        {
            // Any currency other than Dollars is named VC.
            string currency = currencyType == CurrencyType.Dollars ? "dollars" : "VC";
            Show("You don't have\nenough " + currency + ".", DefaultMessageBoxContent.MessageBoxOptions.OK);
        }

        public void Close()
        {
            if (MessageBoxContent != null) Destroy(MessageBoxContent.gameObject);
            MessageBoxContent = null;
            Root.SetActive(false);
        }
    }
}
