using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Platform : MonoBehaviour
{
    /// <summary>
    /// Moves a base through a list of points, saving the current index in PlayerPrefs.
    /// </summary>
    public delegate void Move();
    public event Move onMoveEnd;

    public Transform PlatformBase;
    [SerializeField] private float moveSpeed;
    [Tooltip("All of the points in this platform's path")]
    [SerializeField] private List<Point> points;
    [Tooltip("The furthest point from the platform's start position")]
    [SerializeField] private Point furthestPoint;
    [Tooltip("The closest point from the platform's start position")]
    [SerializeField] private Point closestPoint;
    [SerializeField] private bool resetsOnAwake;

    private Point currentTargetPoint;
    private Coroutine moveCoroutine;
    private int currentIndex;

    [SerializeField] private int defaultNumberOfPointsToMove = 1;
    [Tooltip("Does this platform loop through points, or go back and forth from the furthest to closest points?")]
    [SerializeField] private bool loopsThroughPoints = true;
    private int indexIncrement = 1;

    // Handles the movement of the platform.
    // Each time it is called, it moves the platform to the next point in the list and updates the current target point.
    public void MovePoints(int numberOfPointsToMove)
    {
        if (moveCoroutine == null)
        {
            // Calls made while a move is running are ignored, not queued.
            moveCoroutine = StartCoroutine(MovePointsCo(numberOfPointsToMove));
        }
    }

    // Moves the platform through its default number of points (the ones set in the inspector)
    public void MoveDefaultNumberOfPoints()
    {
        MovePoints(defaultNumberOfPointsToMove);
    }

    // Moves the platform to the point that is furthest from the platform's starting position
    public void MoveToFurthestPointFromStart()
    {
        MoveToPoint(points.Count - 1);
    }

    // Moves the platform to the point that is closest from the platform's starting position
    public void MoveToClosestPointFromStart()
    {
        MoveToPoint(0);
    }

    // Moves the platform to the specified index number in the points list
    public void MoveToPoint(int pointIndexNumber)
    {
        // Ignored while a MovePoints move is running, as MovePoints ignores calls during a move.
        if (moveCoroutine == null) StartCoroutine(MoveToPointCo(pointIndexNumber));
    }

    // Set its position to the first point from the list on awake,
    // so it can always start from that point in case players trigger
    // some order-sensitive interactions before the platform can pick its
    // starting point.
    private void Awake()
    {
        // The saved key is built from the instance ID, so a saved index only matches an object
        // with the same ID.
        if (resetsOnAwake) PlayerPrefs.SetInt(gameObject.GetInstanceID() + "CurrentIndex", 0);

        currentIndex = PlayerPrefs.GetInt(gameObject.GetInstanceID() + "CurrentIndex", 0);

        // The saved index has to be valid for the current points list, otherwise this lookup
        // throws.
        currentTargetPoint = points[currentIndex];
        PlatformBase.transform.position = currentTargetPoint.PointTransform.position;
    }

    private IEnumerator MoveToPointCo(int index)
    {
        Vector2 startPosition = PlatformBase.position;
        currentTargetPoint = points[index];
        currentIndex = index;

        float timer = 0;
        while (timer < 1)
        {
            // The timer reaches 1 after 1/moveSpeed seconds, so a moveSpeed of 2 takes half a
            // second whatever the distance; a zero moveSpeed never arrives.
            timer += Time.deltaTime * moveSpeed;
            PlatformBase.position = Vector3.Lerp(startPosition, currentTargetPoint.PointTransform.position, timer);

            yield return null;
        }

        currentTargetPoint.OnPointReachedUnityEvent.Invoke();
        PlayerPrefs.SetInt(gameObject.GetInstanceID() + "CurrentIndex", index);
    }

    private IEnumerator MovePointsCo(int numberOfPointsToMove)
    {
        if (!loopsThroughPoints)
        {
            TurnAroundAtEnds();
        }

        if (indexIncrement == 1)
        {
            // The starting point fires its direction event before leaving it.
            points[currentIndex].OnPointReachedGoingUpUnityEvent.Invoke();
        }
        else
        {
            points[currentIndex].OnPointReachedGoingDownUnityEvent.Invoke();
        }

        for (int i = 0; i < numberOfPointsToMove; i++)
        {
            Vector2 startPosition = PlatformBase.position;
            int targetIndex = 0;

            if (loopsThroughPoints)
            {
                // Wraps around, e.g. with 4 points the index after 3 is 0.
                targetIndex = (points.IndexOf(currentTargetPoint) + 1) % points.Count;
            }
            else
            {
                // Ping-pong steps by plus or minus 1, turning around at either end.
                TurnAroundAtEnds();
                targetIndex = (points.IndexOf(currentTargetPoint) + indexIncrement) % points.Count;
            }


            currentTargetPoint = points[targetIndex];
            currentIndex = targetIndex;

            float timer = 0;
            while (timer < 1)
            {
                timer += Time.deltaTime * moveSpeed;
                PlatformBase.position = Vector3.Lerp(startPosition, currentTargetPoint.PointTransform.position, timer);

                yield return null;
            }

            currentTargetPoint.OnPointReachedUnityEvent.Invoke();
            if (indexIncrement == 1)
            {
                currentTargetPoint.OnPointReachedGoingUpUnityEvent.Invoke();
            }
            else
            {
                currentTargetPoint.OnPointReachedGoingDownUnityEvent.Invoke();
            }

            PlayerPrefs.SetInt(gameObject.GetInstanceID() + "CurrentIndex", currentIndex);
        }

        // The walker riding the platform subscribes here to get control back.
        if (onMoveEnd != null) onMoveEnd();

        moveCoroutine = null;
    }

    // Ping-pong mode turns around only at the two ends of the list.
    private void TurnAroundAtEnds()
    {
        if (currentIndex == 0) indexIncrement = 1;
        else if (currentIndex == points.Count - 1) indexIncrement = -1;
    }
}
