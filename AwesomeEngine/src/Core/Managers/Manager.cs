using UnityEngine;

namespace AwesomeEngine.Core.Managers
{
    /// <summary>
    /// One manager of a kind: Instance is the one of the loaded scene, looked up again once the
    /// one found before is gone.
    /// </summary>
    public abstract class Manager<T> : MonoBehaviour where T : Manager<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<T>();
                return instance;
            }
        }
    }
}
