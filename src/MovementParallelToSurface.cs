/*
 * Steers a Rigidbody2D along the ground, using the ground normal from GroundDetector and the input
 * direction from InputManager. It swaps physics materials so the body grips when idle on the
 * ground and slides when moving or airborne. Pressing up or down toward a touched platform starts
 * a coroutine: it disables control, parents the body to the platform base, starts the platform
 * moving, and re-enables control when the platform's onMoveEnd fires. InputManager's double-tap
 * and release events switch between sprint and normal speed; the handlers are subscribed on enable
 * and removed on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovementParallelToSurface : Movement
{
    /// <summary>
    /// Awake sets this to the instance whose Awake ran last, so other code can reach the mover
    /// through it.
    /// </summary>
    public static MovementParallelToSurface Instace;

    [SerializeField] private PhysicsMaterial2D lowFrictionMaterial;
    [SerializeField] private PhysicsMaterial2D highFrictionMaterial;
    [SerializeField] private bool sticksToGround;
    [SerializeField] private bool detachesFromParentOnMoveEnabled;
    [SerializeField] private bool canSPrint;
    [SerializeField] private float sprintSpeed;

    private PlatformDetector platformDetector;
    private Coroutine platformCo;
    private PlatformerJump jump;

    public void MoveToPoint(Transform point)
    {
        transform.position = point.position;
    }

    // Allows the movement to be controlled
    public override void EnableMovement()
    {
        base.EnableMovement();
        if (!rigidB) rigidB = GetComponent<Rigidbody2D>();
        if (!rigidB) rigidB = GetComponentInParent<Rigidbody2D>();
        rigidB.sharedMaterial = lowFrictionMaterial;

        // This undoes the parenting that RidePlatform applies, because RidePlatform hooks
        // EnableMovement to the platform's onMoveEnd.
        if (detachesFromParentOnMoveEnabled)
        {
            transform.SetParent(null);
        }
    }

    // Disallows the movement control
    public override void DisableMovement()
    {
        base.DisableMovement();
        // High friction and zero velocity together hold the body still while control is off, for
        // example during a platform ride.
        rigidB.sharedMaterial = highFrictionMaterial;
        rigidB.velocity = Vector2.zero;
    }

    protected override void Awake()
    {
        base.Awake();
        Instace = this;
        platformDetector = GetComponent<PlatformDetector>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        currentSpeed = moveSpeed;

        InputManager.OnMoveDoubleTap += EnableSprintSpeed;
        InputManager.OnMoveRelease += DisableSprintSpeed;

        // The jump component is cached only if present. Without it, the grounded branch in Update
        // never waits for a jump to finish.
        if (GetComponent<PlatformerJump>())
        {
            jump = GetComponent<PlatformerJump>();
        }

        // Clears any handle left by a ride cut short by disabling, so a new ride can start.
        platformCo = null;
    }

    private void OnDisable()
    {
        InputManager.OnMoveDoubleTap -= EnableSprintSpeed;
        InputManager.OnMoveRelease -= DisableSprintSpeed;
    }

    private void Update()
    {
        if (!canControlMove) return;

        // Pins the body's y to the ground hit point when ground is detected but the body is not
        // grounded. This is skipped near a platform so that riding is not disturbed.
        if (sticksToGround && !GroundDetector.IsGrounded && GroundDetector.GroundHit && !(platformDetector && platformDetector.IsTouchingPlatform))
        {
            transform.position = new Vector2(transform.position.x, GroundDetector.GroundHit.point.y);
        }

        if (!GroundDetector.IsGrounded)
        {
            rigidB.sharedMaterial = lowFrictionMaterial;
        }
        else
        {
            rigidB.sharedMaterial = InputManager.CurrentMoveDirection == Vector2.zero ? highFrictionMaterial : lowFrictionMaterial;
        }
        // The normal crossed with forward or back gives a direction tangent to the ground, e.g. a
        // flat normal (0,1) crossed with forward gives (1,0), moving right.
        currentDirection = Vector3.Cross(GroundDetector.GroundHit.normal, InputManager.CurrentMoveDirection.x > 0 ? Vector3.forward : Vector3.back);

        // A ride starts only when the platform is above with input pointing mostly up (normalized
        // y over 0.8, within about 37 degrees of vertical), or below with input pointing mostly
        // down. A null platformCo stops a second ride from starting.
        if (platformDetector && platformCo == null && platformDetector.IsTouchingPlatform && (((platformDetector.CurrentPlatform.transform.position.y > transform.position.y && InputManager.CurrentMoveDirection.normalized.y > 0.8f) || (platformDetector.CurrentPlatform.transform.position.y < transform.position.y && InputManager.CurrentMoveDirection.normalized.y < -0.8f))))
        {
            platformCo = StartCoroutine(RidePlatform());
        }
        else if (GroundDetector.IsGrounded && (!jump || !jump.IsJumping))
        {
            // No horizontal input, even straight up or down, stops it; with horizontal input but no
            // tangent, for example without a ground normal, the current velocity is kept.
            rigidB.velocity = InputManager.CurrentMoveDirection.x == 0 ? Vector2.zero : currentDirection == Vector2.zero ? rigidB.velocity : currentDirection * currentSpeed;
        }
        else if (rigidB.velocity.y < 0)
        {
            // Otherwise, while falling, the horizontal speed follows the input direction and
            // gravity keeps the vertical part. Rising motion in the air is left to physics.
            rigidB.velocity = new Vector2(InputManager.CurrentMoveDirection.normalized.x * currentSpeed, rigidB.velocity.y);
        }
    }

    private IEnumerator RidePlatform()
    {
        if (!platformDetector.CurrentPlatform)
        {
            StopCoroutine(platformCo);
            platformCo = null;
        }

        DisableMovement();
        // Parenting makes the body travel with the platform base. Control returns only through
        // onMoveEnd calling EnableMovement.
        transform.SetParent(platformDetector.CurrentPlatform.PlatformBase);
        platformDetector.CurrentPlatform.MoveDefaultNumberOfPoints();
        platformDetector.CurrentPlatform.onMoveEnd += EnableMovement;

        // Slides the body to local x 0 over the base in about 0.1 s, because the timer gains
        // deltaTime times 10 each frame. Local y is kept, and velocity is zeroed each frame so
        // physics does not pull the body off.
        float timer = 0;
        Vector2 startPosition = transform.localPosition;
        Vector2 targetPosition = new Vector2(0f, transform.localPosition.y);

        while (timer < 1)
        {
            rigidB.velocity = Vector2.zero;
            timer += Time.deltaTime * 10;
            transform.localPosition = Vector2.Lerp(startPosition, targetPosition, timer);

            yield return null;
        }
        platformCo = null;
    }

    /// <summary>
    /// Sprint speed applies only when canSPrint is set, while releasing the move input always
    /// restores moveSpeed.
    /// </summary>
    private void EnableSprintSpeed()
    {
        if (canSPrint) currentSpeed = sprintSpeed;
    }
    private void DisableSprintSpeed()
    {
        currentSpeed = moveSpeed;
    }
}
