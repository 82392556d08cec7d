using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Script for demonstrating multiple separate but simulatenous pans on multiple game objects
    /// </summary>
    public class DemoScriptMultiDrag : MonoBehaviour
    {
        /// <summary>
        /// The asteroid prefab
        /// </summary>
        public GameObject AsteroidPrefab;

        /// <summary>
        /// Number of asteroids spawned
        /// </summary>
        public int SpawnCount;
    }
}
