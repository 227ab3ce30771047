/*
 * Each frame, checks a circle at detectionPoint for colliders on platformLayerMask. It exposes
 * whether one is touched, plus the Platform found on the hit's parents and that platform's base.
 */
using UnityEngine;

public class PlatformDetector : MonoBehaviour
{
    public bool IsTouchingPlatform;
    public Platform CurrentPlatform;
    public Transform CurrentPlatformBase;

    [SerializeField] private LayerMask platformLayerMask;
    [SerializeField] private Transform detectionPoint;
    [SerializeField] private float detectionRadius = 0.2f;

    private void Update()
    {
        Collider2D[] hits = Physics2D.OverlapCircleAll(detectionPoint.position, detectionRadius, platformLayerMask);
        IsTouchingPlatform = hits.Length > 0;
        if (IsTouchingPlatform)
        {
            // The first platform found is kept until contact is lost, so touching a second
            // platform does not switch to it. CurrentPlatformBase is left as it was when contact
            // ends.
            if (CurrentPlatform == null)
            {
                CurrentPlatform = hits[0].GetComponentInParent<Platform>();
                CurrentPlatformBase = CurrentPlatform.PlatformBase;
            }
        }
        else
        {
            CurrentPlatform = null;
        }
    }
}
