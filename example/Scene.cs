using System.Reflection;
using AwesomeEngine.Gui.Components;
using UnityEngine;

namespace OpenCity.Example
{
    /// <summary>
    /// Small helpers that create scene objects the way the editor would lay them out.
    /// </summary>
    public static class Scene
    {
        public static GameObject Obj(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        public static T Add<T>(string name, Transform parent, float x = 0f, float y = 0f) where T : Component
        {
            return Obj(name, parent, x, y).AddComponent<T>();
        }

        /// <summary>
        /// A component with a sprite and a collider of the given size.
        /// </summary>
        public static T Tappable<T>(string name, Transform parent, float x, float y, float width = 2f, float height = 0.8f) where T : GuiComponent
        {
            GameObject go = Obj(name, parent, x, y);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<BoxCollider>().size = new Vector3(width, height, 0.1f);
            return go.AddComponent<T>();
        }

        public static Button Button(string name, Transform parent, float x, float y, float width = 2f, float height = 0.8f)
        {
            return Tappable<Button>(name, parent, x, y, width, height);
        }

        public static TextMesh Text(string name, Transform parent, float x = 0f, float y = 0f, string text = "")
        {
            TextMesh mesh = Add<TextMesh>(name, parent, x, y);
            mesh.text = text;
            return mesh;
        }

        public static SpriteRenderer SpriteRenderer(string name, Transform parent, float x = 0f, float y = 0f, Sprite sprite = null)
        {
            SpriteRenderer renderer = Add<SpriteRenderer>(name, parent, x, y);
            renderer.sprite = sprite;
            return renderer;
        }

        /// <summary>
        /// Sets a private serialized field, as the editor does.
        /// </summary>
        public static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>
        /// A blank placeholder for missing art.
        /// </summary>
        public static Sprite Sprite(string name)
        {
            return new Sprite(name);
        }
    }
}
