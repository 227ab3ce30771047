/*
 * Turns touch input into path drawing. A press on a goal point selects that goal's GridPathCreator
 * and clears its path, and this object then follows the touch so its trigger passes over grid
 * points. Each grid point it touches clears any other path lying there. The point then either
 * extends the selected path or, on a different goal with the same tag, links the two goals and
 * ends the selection. Releasing the touch, or reaching a goal with another tag, drops the
 * selection.
 */
using UnityEngine;

public class GridPathManager : MonoBehaviour
{
    [SerializeField]
    LayerMask gridPointLayer, goalPointLayer, lineLayer;
    /// <summary>
    /// The path being drawn by the current touch; it is null between touches and after a link is
    /// finished.
    /// </summary>
    GridPathCreator currentPathCreator;
    [SerializeField]
    float detectionRadius = 1f;

    void OnEnable()
    {
        InputManager.OnInitialHit += CheckForGoalPoint;
        InputManager.OnLastHitRelease += ReleaseCurrentPathCreator;
    }

    void OnDisable()
    {
        InputManager.OnInitialHit -= CheckForGoalPoint;
        InputManager.OnLastHitRelease -= ReleaseCurrentPathCreator;
    }

    void ReleaseCurrentPathCreator()
    {
        currentPathCreator = null;
    }

    void CheckForGoalPoint()
    {
        // A circle cast over zero distance works as an overlap test of radius detectionRadius at
        // the touch point.
        RaycastHit2D cast = Physics2D.CircleCast(InputManager.CurrentTouchPositionWorldSpace,
            detectionRadius, Vector2.zero, 0f, goalPointLayer);
        if (cast)
        {
            // GetComponentInParent allows the hit collider to sit on a child of the goal.
            currentPathCreator = cast.collider.GetComponentInParent<GridPathCreator>();
            currentPathCreator.ClearPath();
            currentPathCreator.OnSelectedUnityEvent.Invoke();
        }
    }

    void Update()
    {
        // Moving with the touch carries this object's trigger over grid points, which is what
        // calls OnTriggerEnter2D.
        transform.position = InputManager.CurrentTouchPositionWorldSpace;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        CheckForPoint(other.transform);
    }

    void CheckForPoint(Transform gridPoint)
    {
        //only proceed if I already have a point on goal point
        if (!currentPathCreator)
        {
            return;
        }

        // Clears every other path whose collider lies within detectionRadius of this point, so
        // paths cannot cross; the selected path is left alone.
        Collider2D[] checkForLines = Physics2D.OverlapCircleAll(gridPoint.position, detectionRadius, lineLayer);
        foreach (Collider2D collider in checkForLines)
        {
            GridPathCreator path = collider.GetComponentInParent<GridPathCreator>();

            if (path != currentPathCreator)
            {
                path.ClearPath();
            }
        }

        Collider2D goalPoint = Physics2D.OverlapCircle(gridPoint.position, detectionRadius, goalPointLayer);
        if (currentPathCreator && goalPoint && goalPoint.GetComponent<GridPathCreator>())
        {
            if (goalPoint.GetComponent<GridPathCreator>() != currentPathCreator
                && goalPoint.CompareTag(currentPathCreator.tag))
            {
                // A different goal with the same tag is the match: both goals are unlocked, the
                // point is added to the path and the selection ends.
                currentPathCreator.Unlock(goalPoint.GetComponent<GridPathCreator>());
                currentPathCreator.AddToPoints(gridPoint);
                currentPathCreator = null;
            }
            else if (goalPoint.GetComponent<GridPathCreator>() != currentPathCreator
                && !goalPoint.CompareTag(currentPathCreator.tag))
            {
                // A goal with another tag ends the selection without adding the point.
                currentPathCreator = null;
            }
            if (currentPathCreator != null && goalPoint.GetComponent<GridPathCreator>() == currentPathCreator)
            {
                // Reaching the path's own starting goal again clears the path, and the goal stays
                // selected.
                currentPathCreator.ClearPath();
            }
        }
        if (goalPoint == null)
        {
            // A grid point with no goal nearby extends the path, and AddToPoints still applies its
            // distance and straight-line checks.
            currentPathCreator.AddToPoints(gridPoint);
        }
    }
}
