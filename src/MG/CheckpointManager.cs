using UnityEngine;

namespace MG
{
    /// <summary>
    /// Sends the player back to the last checkpoint reached, or to the level's start before any.
    /// </summary>
    public class CheckpointManager : MonoBehaviour
    {
        public static CheckpointManager Instance;
        [SerializeField] private Transform player;
        private Transform checkpoint;

        private void Awake()
        {
            Instance = this;
        }

        public void SetCheckpoint(Transform point)
        {
            checkpoint = point;
        }

        public void MoveToCheckpoint()
        {
            if (checkpoint)
            {
                player.position = checkpoint.position;
            }
            else
            {
                player.position = StartingPoint.StartPosition;
            }
        }
    }
}
