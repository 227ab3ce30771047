/*
 * Base class for movers. It finds a Rigidbody2D on this object or a parent, and holds the speed,
 * the direction and the control flag that subclasses check before steering.
 */
using UnityEngine;


public class Movement : MonoBehaviour
{
    [SerializeField] protected float moveSpeed = 5;
    protected Rigidbody2D rigidB;
    protected float currentSpeed;
    protected Vector2 currentDirection;
    protected bool canControlMove = true;

    // Allows the movement to be controlled
    public virtual void EnableMovement()
    {
        canControlMove = true;
    }

    // Disallows the movement control
    public virtual void DisableMovement()
    {
        canControlMove = false;
    }

    protected virtual void Awake()
    {
        rigidB = GetComponent<Rigidbody2D>();
        if (!rigidB) rigidB = GetComponentInParent<Rigidbody2D>();
    }

    /// <summary>
    /// Repeats the lookup on every enable, so the body is found again if the hierarchy changed
    /// while the component was disabled.
    /// </summary>
    protected virtual void OnEnable()
    {
        rigidB = GetComponent<Rigidbody2D>();
        if (!rigidB) rigidB = GetComponentInParent<Rigidbody2D>();
    }
}
