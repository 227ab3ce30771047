using UnityEngine;

/// <summary>
/// Reports whether the walker stands on ground, and the ground below it within a longer reach, so
/// the walker can snap to ground just lost and follow its normal.
/// </summary>
public class GroundDetector : MonoBehaviour
{
    public static bool IsGrounded;
    public static RaycastHit2D GroundHit;

    [SerializeField] private Transform detectionPoint;
    [SerializeField] private float detectionRadius = 0.2f;
    [SerializeField] private float detectionLength = 1f;
    [SerializeField] private LayerMask groundLayerMask;

    private void Update()
    {
        IsGrounded = Physics2D.OverlapCircle(detectionPoint.position, detectionRadius, groundLayerMask);
        GroundHit = Physics2D.Raycast(detectionPoint.position, Vector2.down, detectionLength, groundLayerMask);
    }
}
