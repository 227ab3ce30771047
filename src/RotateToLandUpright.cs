/*
 * Each frame, casts a ray down from 5 units above detectionPoint. When rotation is allowed and
 * ground is hit, it runs a coroutine that turns transformToRotate back to zero rotation. That
 * coroutine fires onLandDetectedUnityEvent, can push a parent Rigidbody2D up and sideways toward
 * the hit collider, and then lerps each Euler angle to 0 over 1/rotateSpeed seconds. The same
 * event also fires on every frame that GroundDetector reports grounded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RotateToLandUpright : MonoBehaviour
{

    [SerializeField] private Transform detectionPoint;
    [SerializeField] private LayerMask groundMask;
    [SerializeField] private Transform transformToRotate;
    [SerializeField] private UnityEvent onLandDetectedUnityEvent;

    private Coroutine rotateCo;
    private Rigidbody2D rigidB;
    private RaycastHit2D hit;
    private bool canRotate;

    [SerializeField] private float detectionLength = 4;
    [SerializeField] private float rotateSpeed = 3;
    [SerializeField] private bool movesTowardsGround = true;
    [SerializeField] private float moveSpeed = 4;

    private void OnEnable()
    {
        if (GetComponentInParent<Rigidbody2D>())
        {
            rigidB = GetComponentInParent<Rigidbody2D>();
        }
        rotateCo = null;
    }

    private void OnDisable()
    {
        if (rotateCo != null)
        {
            StopCoroutine(rotateCo);
            rotateCo = null;
        }
    }

    // Looks for ground below the detection point.
    // If ground is found, we rotate upright.
    private void Update()
    {
        // With the default detectionLength of 4, the ray spans from 5 units down to 1 unit above
        // detectionPoint.
        hit = Physics2D.Raycast((Vector2)detectionPoint.position + Vector2.up * 5, Vector2.down, detectionLength, groundMask);

        // The null check keeps to one rotation at a time. If ground is still hit when a rotation
        // ends, the next frame starts another.
        if (canRotate && hit && rotateCo == null)
        {
            rotateCo = StartCoroutine(RotateCo());
        }

        if (GroundDetector.IsGrounded)
        {
            onLandDetectedUnityEvent.Invoke();
        }
    }

    private IEnumerator RotateCo()
    {
        onLandDetectedUnityEvent.Invoke();

        // Move towards
        if (movesTowardsGround && rigidB)
        {
            // The side is chosen by where the hit collider's transform lies relative to
            // transformToRotate. For example, a collider 2 units to the right adds moveSpeed to
            // the right, and moveSpeed upward is added as well.
            rigidB.velocity += ((hit.collider.transform.position - transformToRotate.position).x > 0) ? (Vector2.right * moveSpeed) : (Vector2.left * moveSpeed);
            rigidB.velocity += Vector2.up * moveSpeed;
        }

        // Rotate
        Vector3 startingEulerAngles = transformToRotate.eulerAngles;
        Vector3 targetEulerAngles = Vector3.zero;

        float i = 0;
        while (i < 1)
        {
            i += Time.deltaTime * rotateSpeed;
            // Each angle turns the short way, so 350 turns 10 degrees up to 0.
            transformToRotate.eulerAngles = new Vector3(Mathf.LerpAngle(startingEulerAngles.x, targetEulerAngles.x, i),
                Mathf.LerpAngle(startingEulerAngles.y, targetEulerAngles.y, i), Mathf.LerpAngle(startingEulerAngles.z, targetEulerAngles.z, i));

            yield return null;
        }

        rotateCo = null;
    }

    public void SetRotateActive(bool isActive)
    {
        canRotate = isActive;
    }

    public void DisableRotate()
    {
        canRotate = false;
    }

    // Sets the platform's angle to straight upright
    public void RotateImmediate()
    {
        transformToRotate.eulerAngles = Vector3.zero;
    }
}
