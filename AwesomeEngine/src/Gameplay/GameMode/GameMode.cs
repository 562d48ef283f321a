using UnityEngine;

namespace AwesomeEngine.Gameplay.GameMode
{
    /// <summary>
    /// Base of the rules of a level.
    /// </summary>
    public abstract class GameMode : MonoBehaviour
    {
    }
}
