using System.Collections.Generic;
using AwesomeEngine.Core;
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gui;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Gui.Menus.MessageBox.Contents;
using OpenCity.Management.Tutorial.Steps;
using UnityEngine;

namespace OpenCity.Management.Tutorial
{
    /// <summary>
    /// Runs the tutorial steps: tells the step of menu changes and of entering and leaving its
    /// context. While the blockade is on, a collider in front of the GUI takes every tap but those
    /// on the interactable components, which are brought before it.
    /// </summary>
    public class TutorialManager : Manager<TutorialManager>
    {
        private const string PrefsKeyDone = "Tutorial.Done";

        public TextMesh ToolTip;
        public GameObject Blockade;

        private TutorialStep step;
        private bool isInContext;
        private Menu lastMenu;
        private readonly Dictionary<GuiComponent, float> broughtForward = new Dictionary<GuiComponent, float>();

        public bool IsTutorialActive
        {
            get { return step != null; }
        }

        public bool IsGuiBlockadeEnabled
        {
            get { return Blockade.activeSelf; }
        }

        private static Menu TopMenu
        {
            get
            {
                MenuManager menuManager = Manager<MenuManager>.Instance;
                return menuManager != null ? menuManager.TopMenu : null;
            }
        }

        private void Awake()
        {
            Blockade.SetActive(false);
            ToolTip.gameObject.SetActive(false);
        }

        /// <summary>
        /// A profile that has not done the tutorial starts it at mission select.
        /// </summary>
        private void Start()
        {
            if (PlayerPrefs.GetInt(PrefsKeyDone, 0) == 0) SetStep(new Step2MissionSelect());
        }

        private void Update()
        {
            if (step == null) return;
            TutorialStep current = step;
            current.Update();
            Menu menu = TopMenu;
            if (menu != lastMenu)
            {
                lastMenu = menu;
                current.OnMenuActivated(menu);
            }

            bool inContext = current.IsInCorrectContext();
            if (inContext && !isInContext)
            {
                isInContext = true;
                current.OnEnteredContext();
                GuiComponent[] components = current.GetInteractableComponents();
                SetInteractableComponents(components);
                SetBlockadeEnabled(components != null);
            }
            else if (!inContext && isInContext)
            {
                isInContext = false;
                ToolTip.gameObject.SetActive(false);
                current.OnLeftContext();
            }
        }

        /// <summary>
        /// The new step hears of the menu on top now; no step ends the tutorial for good.
        /// </summary>
        public void SetStep(TutorialStep newStep)
        {
            step = newStep;
            isInContext = false;
            lastMenu = TopMenu;
            if (step != null)
            {
                step.OnMenuActivated(lastMenu);
                return;
            }
            PlayerPrefs.SetInt(PrefsKeyDone, 1);
            PlayerPrefs.Save();
            SetInteractableComponents(null);
            SetBlockadeEnabled(false);
            ToolTip.gameObject.SetActive(false);
        }

        public void SetInteractableComponents(GuiComponent[] components)
        {
            foreach (GuiComponent component in new List<GuiComponent>(broughtForward.Keys)) RestoreComponent(component);
            if (components == null) return;
            float z = Blockade.transform.position.z - 0.5f;
            foreach (GuiComponent component in components)
            {
                if (component == null) continue;
                Vector3 position = component.transform.position;
                broughtForward[component] = position.z;
                component.transform.position = new Vector3(position.x, position.y, z);
            }
        }

        /// <summary>
        /// Puts a component brought before the blockade back in its place.
        /// </summary>
        public void RestoreComponent(GuiComponent component)
        {
            float z;
            if (!broughtForward.TryGetValue(component, out z)) return;
            broughtForward.Remove(component);
            if (component == null) return;
            Vector3 position = component.transform.position;
            component.transform.position = new Vector3(position.x, position.y, z);
        }

        /// <summary>
        /// The back key works only while the blockade is off.
        /// </summary>
        public void SetBlockadeEnabled(bool enabled)
        {
            Blockade.SetActive(enabled);
            MenuManager menuManager = Manager<MenuManager>.Instance;
            if (menuManager != null) menuManager.UseHardwareButtons = !enabled;
        }

        public void ShowToolTip(string text, GuiComponent target)
        {
            ShowToolTip(text, target.transform.position + new Vector3(0f, 1f, 0f));
        }

        /// <summary>
        /// Shows the text at a viewport position; the text has no extent here, so the anchor
        /// changes nothing.
        /// </summary>
        public void ShowToolTip(string text, GuiComponent target, Vector2 viewportPosition, Vector2 anchor)
        {
            ShowToolTip(text, Manager<GuiManager>.Instance.GuiCamera.ViewportToWorldPoint(viewportPosition));
        }

        private void ShowToolTip(string text, Vector3 position)
        {
            ToolTip.text = text;
            ToolTip.transform.position = new Vector3(position.x, position.y, ToolTip.transform.position.z);
            ToolTip.gameObject.SetActive(true);
        }

        /// <summary>
        /// Yes ends the tutorial and loads the main menu.
        /// </summary>
        public void ShowQuitTutorialPrompt()
        {
            DefaultMessageBoxContent box = global::OpenCity.Gui.MessageBox.MessageBox.Show(
                "Quit the tutorial?", DefaultMessageBoxContent.MessageBoxOptions.YesNo);
            box.OnYesClicked = sender =>
            {
                SetStep(null);
                AwesomeCore.Instance.LoadMainMenu();
            };
        }
    }
}
