/*
 * Moves a transform point by point along a list of InvokeUnityEvent objects at a fixed speed while
 * following is switched on, and fires each point's event when it is reached. Enabling the
 * component resets the path to the first point and fires onPathStart. After the last point, Update
 * starts one delayed coroutine that fires onPathEnd. Disabling stops that coroutine and clears its
 * handle, so the next enable can run the whole path again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FollowPath : MonoBehaviour
{
    [Tooltip("The transform to be move along the path")]
    [SerializeField] private Transform transformToMove;
    [Tooltip("All the points making up the path")]
    [SerializeField] private List<InvokeUnityEvent> points;
    [Tooltip("Speed to maintain while following the path")]
    [SerializeField] private float followSpeed;
    [SerializeField] UnityEvent onPathStart;
    [SerializeField] UnityEvent onPathEnd;

    private Coroutine followCo;
    private bool canFollow;
    private int currentIndex;

    [SerializeField] float onPathEndInvokeDelay = 1f;

    /// <summary>
    /// While this is false, Update neither moves the transform nor advances the index.
    /// </summary>
    public void SetFollowActive(bool followActive)
    {
        canFollow = followActive;
    }

    private void OnEnable()
    {
        currentIndex = 0;
        onPathStart.Invoke();
    }

    private void Update()
    {
        if (canFollow && currentIndex < points.Count)
        {
            float step = Time.deltaTime * followSpeed;
            transformToMove.position = Vector2.MoveTowards(transformToMove.position, points[currentIndex].transform.position, step);
            // A point counts as reached once it is within one step, so the transform may never
            // land exactly on it. For example, with step 0.2 and the point 0.35 away, the move
            // leaves it 0.15 away, the event fires, and the next frame heads for the next point.
            if ((Vector2)points[currentIndex].transform.position == Vector2.MoveTowards(transformToMove.position, points[currentIndex].transform.position, step))
            {
                points[currentIndex].InvokeEvent();
                currentIndex++;
            }
        }
        // This check does not need canFollow. With an empty list it is true on the first frame, so
        // onPathEnd follows after the delay with no movement at all.
        if (currentIndex >= points.Count && followCo == null)
        {
            // Starts the end wait once per run of the path; OnDisable clears it.
            followCo = StartCoroutine(WaitBeforeEnding());
        }
    }

    /// <summary>
    /// WaitBeforeEnding never clears followCo itself, so clearing it here is what lets a later run
    /// start a fresh end wait.
    /// </summary>
    private void OnDisable()
    {
        if (followCo != null)
        {
            StopCoroutine(followCo);
            followCo = null;
        }
    }

    private IEnumerator WaitBeforeEnding()
    {
        yield return new WaitForSeconds(onPathEndInvokeDelay);
        onPathEnd.Invoke();
    }

    private IEnumerator FollowPathCo()
    {
        onPathStart.Invoke();
        foreach (InvokeUnityEvent point in points)
        {
            Vector2 startingPoint = transformToMove.position;
            Vector2 targetPoint = point.transform.position;

            float step = Time.deltaTime * followSpeed;

            while ((Vector2)point.transform.position != Vector2.MoveTowards(transformToMove.position, point.transform.position, step))
            {
                transformToMove.position = Vector2.MoveTowards(transformToMove.position, point.transform.position, step);
                yield return null;
            }
            point.InvokeEvent();
        }
        yield return new WaitForSeconds(onPathEndInvokeDelay);
        onPathEnd.Invoke();
        followCo = null;
    }

}
