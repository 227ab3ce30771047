/*
 * Teleports this object to a stored target transform, which SetPoint can replace beforehand.
 */
using UnityEngine;

public class MoveToPointImmediate : MonoBehaviour
{
    [SerializeField] private Transform targetTransform;

    public void SetPoint(Transform point)
    {
        targetTransform = point;
    }

    public void MoveToTransform()
    {
        transform.position = targetTransform.position;
    }
}
