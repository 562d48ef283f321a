/*
 * Drives the game from outside in whole frames. Boot registers the levels, creates the persistent
 * managers and loads MainMenu. Every other call advances time only through Frame, by a fixed
 * 0.05-second step. Tap, Crash and Back act on the game and then run frames so it can react before
 * the call returns. Screen reads back the level, the top menu, the visible texts and sprites, and
 * the controls a tap would reach.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gui;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using AwesomeEngine.Props.Vehicles;
using UnityEngine;

namespace OpenCity.Example
{
    /// <summary>
    /// Unity's part: boots the game, runs frames, turns commands into pointer and key input and
    /// prints the screen as text.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Step of each simulated frame, so 20 frames make one second of game time.
        /// </summary>
        public const float FrameTime = 0.05f;

        /// <summary>
        /// Starts the game as a fresh launch does; PlayerPrefs stay as they were saved.
        /// </summary>
        public static void Boot()
        {
            Debug.Enabled = false;
            Application.Quit();
            Levels.Register();
            Levels.CreatePersistentManagers();
            Load("MainMenu");
        }

        public static void Frame(float deltaTime = FrameTime)
        {
            Application.RunFrame(deltaTime);
        }

        public static void Wait(float seconds)
        {
            // The 0.001 margin absorbs float drift in the running sum, so Wait(1) still runs 20
            // frames when twenty additions of 0.05 land slightly above 1. Wait(0.05) runs one
            // frame, and anything below 0.05 runs none.
            for (float t = FrameTime; t <= seconds + 0.001f; t += FrameTime) Frame();
        }

        public static Camera GuiCamera
        {
            get { return Manager<GuiManager>.Instance.GuiCamera; }
        }

        /// <summary>
        /// The n-th (from 1) active control of that name.
        /// </summary>
        public static GuiComponent Control(string name, int n = 1)
        {
            // Only components with a collider count. n is 1-based, so n = 2 skips the first match,
            // and a name with no match or an n past the last match gives null.
            return Object.FindObjectsOfType<GuiComponent>().Where(c => c.name == name && c.collider).Skip(n - 1).FirstOrDefault();
        }

        /// <summary>
        /// The pointer goes down and up over the control, through GuiManager.
        /// </summary>
        public static bool Tap(string name, int n = 1)
        {
            GuiComponent control = Control(name, n);
            if (control == null) return false;
            Tap(control);
            return true;
        }

        public static void Tap(GuiComponent control)
        {
            // Aims at the centre of the collider's bounds, converted to screen space by the GUI
            // camera. The press and the release each get a frame, and two more frames follow so
            // the effects of the release have run before the caller looks at the screen.
            Vector3 point = GuiCamera.WorldToScreenPoint(control.collider.bounds.center);
            Input.Feed(point, true, true, false);
            Frame();
            Input.Feed(point, false, false, true);
            Frame();
            Frame();
            Frame();
        }

        /// <summary>
        /// The car is wrecked, as Unity's physics would do.
        /// </summary>
        public static bool Crash(string car)
        {
            // Picks the first vehicle whose object has that name; false means nothing was found
            // and no frame was run.
            Vehicle vehicle = Object.FindObjectsOfType<Vehicle>().FirstOrDefault(v => v.name == car);
            if (vehicle == null) return false;
            vehicle.VehicleDamage.Break();
            Frame();
            Frame();
            Frame();
            return true;
        }

        public static void Back()
        {
            // Escape goes in with no pointer position or press, then two frames let the menus
            // handle the key.
            Input.Feed(Vector3.zero, false, false, false, KeyCode.Escape);
            Frame();
            Frame();
        }

        public static string TopMenuName
        {
            get
            {
                MenuManager menus = Manager<MenuManager>.Instance;
                // Falls back to "-" so the Menu line of Screen always shows a value.
                return menus != null && menus.TopMenu != null ? menus.TopMenu.name : "-";
            }
        }

        /// <summary>
        /// The controls a tap at their centre would reach.
        /// </summary>
        public static List<string> TappableControls()
        {
            List<string> names = new List<string>();
            GuiManager gui = Manager<GuiManager>.Instance;
            // With no GuiManager, or a disabled one, nothing is reported as tappable.
            if (gui == null || !gui.enabled) return names;
            foreach (GuiComponent c in Object.FindObjectsOfType<GuiComponent>())
            {
                BoxCollider box = c.collider;
                if (box == null || !box.enabled) continue;
                Ray ray = gui.GuiCamera.ScreenPointToRay(gui.GuiCamera.WorldToScreenPoint(box.bounds.center));
                RaycastHit hit;
                // A control counts only when the ray from the GUI camera through its own centre
                // hits its collider first. A collider in front, such as the tutorial Blockade,
                // hides every control behind it.
                if (Physics.Raycast(ray, out hit) && hit.collider == box) names.Add(c.name);
            }
            return names;
        }

        private static bool IsUnder(Transform transform, string name)
        {
            // Checks the transform itself and then each ancestor up to the root.
            for (Transform t = transform; t != null; t = t.parent) if (t.name == name) return true;
            return false;
        }

        /// <summary>
        /// Loads a level and runs the frames that start it.
        /// </summary>
        public static void Load(string level)
        {
            Application.LoadLevel(level);
            Frame();
            Frame();
        }

        public static string Screen()
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("Level: " + Application.loadedLevelName + (Time.timeScale == 0f ? " (paused)" : ""));
            text.AppendLine("Menu: " + TopMenuName);
            foreach (TextMesh mesh in Object.FindObjectsOfType<TextMesh>())
            {
                // Empty texts and fully transparent ones are left out. A text under a MessageBox
                // object, or one named ToolTip, gets a fixed label instead of its object name, and
                // line breaks are flattened so each text stays on one line.
                if (mesh.text.Length == 0 || mesh.color.a <= 0f) continue;
                string label = "  " + mesh.name;
                if (IsUnder(mesh.transform, "MessageBox")) label = "Message box";
                if (mesh.name == "ToolTip") label = "Tooltip";
                text.AppendLine(label + ": " + mesh.text.Replace("\n", " "));
            }
            MenuManager menus = Manager<MenuManager>.Instance;
            if (menus != null && menus.TopMenu != null)
            {
                // GetComponentsInChildren without arguments skips inactive children, so only
                // sprites on active objects of the top menu with enabled renderers are listed.
                IEnumerable<string> sprites = menus.TopMenu.GetComponentsInChildren<SpriteRenderer>()
                    .Where(r => r.enabled && r.sprite != null).Select(r => r.sprite.name);
                text.AppendLine("Sprites: " + string.Join(", ", sprites));
            }
            text.AppendLine("Tap: " + string.Join(", ", TappableControls()));
            return text.ToString();
        }
    }
}
