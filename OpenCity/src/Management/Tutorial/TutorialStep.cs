/*
 * Base for tutorial steps, each bound to the one menu type passed to its constructor. By default a
 * step is in context only when the last activated menu has exactly that type. Entering context
 * fetches that menu from the menu manager, and leaving clears it. GetMenu casts the fetched menu,
 * giving null before entering or after leaving.
 */
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Gui.Menus;
using System;
using UnityEngine;

namespace OpenCity.Management.Tutorial
{
    public abstract class TutorialStep
    {
        private string Scene;
        private Type MenuType;

        public TutorialStep(Type menuType)
        {
            MenuType = menuType;
        }

        protected TutorialManager TutorialManager
        {
            get
            {
                return AwesomeEngine.Core.Managers.Manager<TutorialManager>.Instance;
            }
        }

        public Menu Menu { get; protected set; }
        protected bool isInCorrectMenu { get; set; }

        public virtual void Update()
        {
        }

        public virtual void OnMenuActivated(Menu menu)
        {
            // Compares exact runtime types, so a subclass of the bound menu type does not count,
            // and a null menu gives false.
            isInCorrectMenu = menu != null && menu.GetType() == MenuType;
        }

        public abstract GuiComponent[] GetInteractableComponents();

        public virtual bool IsInCorrectContext()
        {
            return isInCorrectMenu;
        }

        public virtual void OnEnteredContext()
        {
            Menu = AwesomeEngine.Core.Managers.Manager<AwesomeEngine.Gui.Menu.MenuManager>.Instance.GetMenu(MenuType);
        }

        public virtual void OnLeftContext()
        {
            Menu = null;
        }

        protected T GetMenu<T>() where T : Menu
        {
            return Menu as T;
        }
    }
}
