/*
 * Base for the game tests: the constructor clears PlayerPrefs, sets Tutorial.Done to 1 and boots
 * the host, and the helpers wrap the menu manager, taps, text lookup and multi-frame stepping.
 * Parallel runs are off for the assembly because the engine stub keeps its objects and coroutines
 * in static lists.
 */
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gui.Menu;
using OpenCity.Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OpenCity.Tests
{
    /// <summary>
    /// Each test starts the game afresh on empty prefs, as the start does.
    /// </summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("Tutorial.Done", 1);
            Host.Boot();
        }

        protected static MenuManager Menus
        {
            get { return Manager<MenuManager>.Instance; }
        }

        protected static void Tap(string name, int n = 1)
        {
            Assert.True(Host.Tap(name, n), "no control " + name);
        }

        /// <summary>
        /// Gives null when no active GameObject has the name, because GameObject.Find skips
        /// inactive ones.
        /// </summary>
        protected static string Text(string name)
        {
            GameObject go = GameObject.Find(name);
            return go == null ? null : go.GetComponent<TextMesh>().text;
        }

        protected static void Frames(int count, float deltaTime = Host.FrameTime)
        {
            for (int i = 0; i < count; i++) Host.Frame(deltaTime);
        }
    }
}
