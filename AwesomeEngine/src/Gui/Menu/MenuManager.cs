using System;
using System.Collections.Generic;
using AwesomeEngine.Core.Managers;
using UnityEngine;

namespace AwesomeEngine.Gui.Menu
{
    /// <summary>
    /// Holds the menus under it as a stack: the top one shows, the level's first menu is stacked
    /// at start, and the back key pops the top one.
    /// </summary>
    public class MenuManager : Manager<MenuManager>
    {
        public Menu FirstMenu;

        /// <summary>
        /// Opened by the back key while only the first menu is stacked (the pause menu in a race).
        /// </summary>
        public Menu BackKeyMenu;

        public bool UseHardwareButtons = true;

        private Menu[] menus;
        private readonly List<Menu> stack = new List<Menu>();

        public Menu TopMenu
        {
            get { return stack.Count > 0 ? stack[stack.Count - 1] : null; }
        }

        private void Awake()
        {
            menus = GetComponentsInChildren<Menu>(true);
            foreach (Menu menu in menus) menu.gameObject.SetActive(false);
        }

        private void Start()
        {
            if (FirstMenu != null) ActivateMenu(FirstMenu, true);
        }

        private void Update()
        {
            if (!UseHardwareButtons || !Input.GetKeyDown(KeyCode.Escape)) return;

            Menu top = TopMenu;
            if (top == null || top.disableBackButton) return;
            if (stack.Count > 1) DeactivateMenu();
            else if (BackKeyMenu != null) ActivateMenu(BackKeyMenu, true);
        }

        /// <summary>
        /// Pushes and shows the menu; with hideCurrent the one below is hidden.
        /// </summary>
        public void ActivateMenu(Menu menu, bool hideCurrent)
        {
            Menu top = TopMenu;
            if (top != null && hideCurrent) top.gameObject.SetActive(false);
            stack.Add(menu);
            menu.gameObject.SetActive(true);
            menu.OnStacked();
        }

        public T ActivateMenu<T>(bool hideCurrent) where T : Menu
        {
            T menu = GetMenu<T>();
            ActivateMenu(menu, hideCurrent);
            return menu;
        }

        /// <summary>
        /// Pops the top menu and shows the one below; the first menu stays.
        /// </summary>
        public void DeactivateMenu()
        {
            if (stack.Count < 2) return;
            Menu top = TopMenu;
            stack.RemoveAt(stack.Count - 1);
            top.OnUnstacked();
            top.gameObject.SetActive(false);
            TopMenu.gameObject.SetActive(true);
        }

        public Menu GetMenu(Type type)
        {
            return Array.Find(menus, m => type.IsInstanceOfType(m));
        }

        public T GetMenu<T>() where T : Menu
        {
            return GetMenu(typeof(T)) as T;
        }
    }
}
