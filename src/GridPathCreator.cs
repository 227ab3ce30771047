/*
 * Keeps one path that starts at this object and grows through grid point Transforms. The path is
 * drawn with a LineRenderer and copied into an EdgeCollider2D. A point is added only when it is
 * close to the last point and in line with it, and picking a point already on the path cuts the
 * path back. Unlock pairs this creator with a partner and marks both unlocked through
 * UnlockableObject. Lock and ClearPath pass their effect on to that partner.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GridPathCreator : MonoBehaviour
{
    [SerializeField]
    LineRenderer lineRenderer;
    [SerializeField]
    EdgeCollider2D edgeCollider;
    public UnityEvent OnSelectedUnityEvent;
    [SerializeField]
    UnityEvent onUnlockedUnityEvent, onLineBrokenUnityEvent;
    UnlockableObject unlockableObject;
    [SerializeField]
    float maxDistance = 4f;
    /// <summary>
    /// Begins with this object's own Transform, which OnEnable and Lock add; grid points follow in
    /// the order they were drawn.
    /// </summary>
    List<Transform> points = new List<Transform>();
    GridPathCreator matchedPair;

    /// <summary>
    /// Acts only while still locked. It clears the partner's own path, unlocks both objects and
    /// remembers the partner, so a later Lock or ClearPath reaches the partner too.
    /// </summary>
    public void Unlock(GridPathCreator pair)
    {
        if (!unlockableObject.IsUnlocked)
        {
            onUnlockedUnityEvent.Invoke();
            matchedPair = pair;
            matchedPair.ClearPath();
            matchedPair.unlockableObject.UnlockObject();
            unlockableObject.UnlockObject();
        }
    }

    /// <summary>
    /// When unlocked, this resets the path to just the start point and locks the partner as well.
    /// The line is redrawn even when the object was already locked.
    /// </summary>
    public void Lock()
    {
        if (unlockableObject.IsUnlocked)
        {
            unlockableObject.LockObject();
            points.Clear();
            points.Add(transform);
            if (matchedPair)
            {
                matchedPair.Lock();
                matchedPair = null;
            }
        }
        UpdatePath();
    }

    public void ClearPath()
    {
        if (points.Count > 1)
        {
            // Cutting at index 1 removes every grid point and keeps only the start. The cut ends
            // in Lock, so an unlocked pair is locked again.
            RedrawPathUpToPreviousPoint(points[1]);
        }

        if (matchedPair)
        {
            matchedPair.ClearPath();
            matchedPair = null;
        }
    }

    public void UpdatePath()
    {
        List<Vector3> linePositions = new List<Vector3>();
        List<Vector2> edgePoints = new List<Vector2>();
        foreach (Transform point in points)
        {
            linePositions.Add(point.position);
            // The edge collider gets offsets from this object's position, while the line gets
            // world positions; for example, a point at (3,2) with this object at (1,2) becomes
            // (2,0).
            edgePoints.Add(point.position - transform.position);
        }
        lineRenderer.positionCount = linePositions.Count;
        lineRenderer.SetPositions(linePositions.ToArray());
        edgeCollider.points = edgePoints.ToArray();
    }

    /// <summary>
    /// Removes the given point and every point after it; for example, cutting [start, A, B, C] at B
    /// leaves [start, A]. The broken-line event fires only when a cut actually happens.
    /// </summary>
    public void RedrawPathUpToPreviousPoint(Transform point)
    {
        if (points.Count == 1 || !points.Contains(point))
        {
            return;
        }

        onLineBrokenUnityEvent.Invoke();

        int indexOfPoint = points.IndexOf(point);
        points.RemoveRange(indexOfPoint, points.Count - indexOfPoint);

        UpdatePath();
        // Lock runs after every cut, so breaking an unlocked path locks it again and resets it to
        // the start point.
        Lock();

    }

    public void AddToPoints(Transform newPoint)
    {
        // Rejects a point farther than maxDistance from the last point; for example, a point 5
        // units away fails with the default of 4.
        if ((newPoint.position - points[points.Count - 1].position).magnitude > maxDistance)
        {
            return;
        }

        // Rejects a point when both x and y differ from the last point, so only horizontal or
        // vertical steps are allowed.
        if (newPoint.position.x != points[points.Count - 1].position.x
            && newPoint.position.y != points[points.Count - 1].position.y)
        {
            return;
        }
        // Picking a point that is already on the path first cuts the path back before it, and the
        // check below then adds it again as the new end.
        if (points.Contains(newPoint))
        {
            RedrawPathUpToPreviousPoint(newPoint);
        }

        // A path of just the goal keeps the goal when it is picked again, so it is not added twice.
        if (!points.Contains(newPoint)) points.Add(newPoint);
        UpdatePath();
    }

    void OnEnable()
    {
        // Unlock and Lock use this reference, so they need an enable to have happened first.
        unlockableObject = GetComponent<UnlockableObject>();
        points.Clear();
        points = new List<Transform>();
        points.Add(transform);
        lineRenderer.positionCount = 2;
        lineRenderer.SetPosition(0, transform.position);
        lineRenderer.SetPosition(1, transform.position);
        edgeCollider.Reset();
        UpdatePath();
        Lock();
    }
}
