/*
 * Drives a Rigidbody2D left and right around the position it had at Start. When it gets farther
 * than distanceFromCenter away, it is sent back toward the centre; otherwise the stored velocity
 * is reapplied every frame.
 */
using UnityEngine;
using UnityEngine.Events;

public class MoveBackAndForth : Movement
{
    private Vector2 originalPosition;
    private Vector2 currentVelocity;

    [Tooltip("Amount to move from the center")]
    [SerializeField] private float distanceFromCenter = 4;
    [SerializeField] private bool startsRight = true;
    [SerializeField] private float flipCooldown = 0.5f;

    private void Start()
    {
        originalPosition = transform.position;
        ResetMovement();
    }

    private void Update()
    {
        // The distance is measured in full 2D, but only the sign of x picks the return direction.
        // For example, 4.1 units right of start with a limit of 4 sends it left.
        Vector2 distance = (Vector2)transform.position - originalPosition;
        if (distance.magnitude > distanceFromCenter)
        {
            if (((Vector2)transform.position - originalPosition).x > 0)
            {
                currentVelocity = Vector2.left * moveSpeed;
                rigidB.velocity = currentVelocity;
            }
            else
            {
                currentVelocity = Vector2.right * moveSpeed;
                rigidB.velocity = currentVelocity;
            }
        }
        else
        {
            rigidB.velocity = currentVelocity;
        }
    }

    /// <summary>
    /// Start calls this after recording the centre, so startsRight sets the first direction.
    /// </summary>
    public void ResetMovement()
    {
        currentVelocity = startsRight ? Vector2.right * moveSpeed : Vector2.left * moveSpeed;
        rigidB.velocity = currentVelocity;
    }
}
