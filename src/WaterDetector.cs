/*
 * Each frame, tests a small circle for water-layer colliders and publishes the result in the
 * static IsInWater flag. It fires the enter or leave event once for each change.
 */
using UnityEngine;
using UnityEngine.Events;

public class WaterDetector : MonoBehaviour
{
    /// <summary>
    /// This is static, so with several detectors the one updated last in a frame sets the value
    /// everyone reads.
    /// </summary>
    public static bool IsInWater;
    [SerializeField] private Transform detectionPoint;
    [SerializeField] private float detectionRadius = 0.1f;
    [SerializeField] private LayerMask waterLayer;

    [SerializeField] private UnityEvent onEnterWaterUnityEvent;
    [SerializeField] private UnityEvent onLeaveWaterUnityEvent;

    private bool hasInvokedOnEnter;
    private bool hasInvokedOnLeave;

    private void Update()
    {
        Collider2D[] hits = Physics2D.OverlapCircleAll(detectionPoint.position, detectionRadius, waterLayer);
        IsInWater = hits.Length > 0;

        // The two flags act as an edge detector, because each event clears the other event's flag
        // so that enter and leave alternate. On the first frame exactly one of them fires.
        if (IsInWater && !hasInvokedOnEnter)
        {
            hasInvokedOnEnter = true;
            onEnterWaterUnityEvent.Invoke();
            hasInvokedOnLeave = false;
        }

        if (!IsInWater && !hasInvokedOnLeave)
        {
            hasInvokedOnLeave = true;
            onLeaveWaterUnityEvent.Invoke();
            hasInvokedOnEnter = false;
        }
    }
}
