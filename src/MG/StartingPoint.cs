using UnityEngine;

namespace MG
{
    /// <summary>
    /// Marks where the level starts.
    /// </summary>
    public class StartingPoint : MonoBehaviour
    {
        public static Vector2 StartPosition;

        private void Awake()
        {
            StartPosition = transform.position;
        }
    }
}
