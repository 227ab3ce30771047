/*
 * Moves a swimming body. In water, input sets a target direction, a sine wave along transform.up
 * is added once the body is faster than minVelocityMagnitudeToApplyWave, and the current direction
 * eases toward that target. Out of water, the direction eases toward straight down. Velocity is
 * then set to that direction times the water or air speed and a burst multiplier, which the Burst
 * coroutine raises for burstLength seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class WaveMovement : Movement
{
    [Header("Burst")]
    [SerializeField] private bool canBurst;
    [SerializeField] private UnityEvent OnBurstBegin;
    [SerializeField] private UnityEvent OnBurstEnd;

    private Vector2 targetDirection;
    private Coroutine burstCo;

    public float moveSpeedInWater = 10;
    public float moveSpeedInAir = 20;

    [SerializeField] private float minVelocityMagnitudeToApplyWave = 10;
    [Tooltip("The magnitude of the wave")]
    [SerializeField] private float waveMagnitude = 1;
    [Tooltip("The frequency of the wave")]
    [SerializeField] private float waveFrequency = 2;
    [Tooltip("The higher the value, the slower the direction changes. Use 0 for instant direction change")]
    [SerializeField] private float dampingInWater = 0.1f;
    [SerializeField] private float dampingInAir = 5;
    [SerializeField] private float burstSpeedMultiplier = 2f;
    [Tooltip("How long in seconds the burst lasts")]
    [SerializeField] private float burstLength = 1;

    private float currentBurstSpeedMultiplier = 1;

    /// <summary>
    /// Update overwrites velocity on the next frame while control is on, so this push lasts only
    /// until then.
    /// </summary>
    public void AddToDownVelocity(float speed)
    {
        rigidB.velocity += Vector2.down * speed;
    }

    /// <summary>
    /// Looks for the body on this object or its parents. The starting direction is the object's
    /// right axis.
    /// </summary>
    private void Awake()
    {
        rigidB = GetComponentInParent<Rigidbody2D>();
        currentDirection = transform.right;
    }

    private void Update()
    {
        if (!canControlMove) return;

        // Target Direction can be complicated
        targetDirection = Vector2.zero;
        if (WaterDetector.IsInWater)
        {
            targetDirection += Vector2.right * InputManager.CurrentMoveDirection.x;
            targetDirection += Vector2.up * InputManager.CurrentMoveDirection.y;
        }

        if (targetDirection.magnitude != 0)
        {
            if (rigidB.velocity.magnitude > minVelocityMagnitudeToApplyWave)
            {
                // For example, waveMagnitude 1 and waveFrequency 2 swing the target up to one unit
                // either side along transform.up, with a period of pi seconds.
                targetDirection += (Vector2)transform.up * waveMagnitude * Mathf.Sin(Time.time * waveFrequency);
            }
        }

        // Current Direction is always just a lerp between current and target, with different lerp values
        if (WaterDetector.IsInWater)
        {
            // The lerp factor is deltaTime over damping, for example 0.016/0.1 = 0.16 per frame
            // here against 0.016/5 ≈ 0.003 in air. A damping of 0 gives an infinite factor, which
            // Lerp clamps to 1, so the direction changes instantly.
            currentDirection = Vector2.Lerp(currentDirection, targetDirection, Time.deltaTime / dampingInWater);
        }
        else if (!WaterDetector.IsInWater)
        {
            currentDirection = Vector2.Lerp(currentDirection, Vector2.down, Time.deltaTime / dampingInAir);
        }

        // Don't want any weird glitches or infinite loops
        if (currentDirection.magnitude == 0 && currentBurstSpeedMultiplier > 1)
        {
            currentDirection = Vector2.down;
        }

        // Move towards the current direction
        rigidB.velocity = currentDirection * (!WaterDetector.IsInWater ? moveSpeedInAir : moveSpeedInWater) * currentBurstSpeedMultiplier;

        if (canBurst)
        {
            // A null burstCo blocks a second burst until the current one has ended and reset the
            // multiplier to 1.
            if (Input.GetButtonDown("Burst") && burstCo == null)
            {
                burstCo = StartCoroutine(Burst());
            }
        }
    }

    private IEnumerator Burst()
    {
        currentBurstSpeedMultiplier = burstSpeedMultiplier;
        OnBurstBegin.Invoke();

        yield return new WaitForSeconds(burstLength);

        OnBurstEnd.Invoke();
        currentBurstSpeedMultiplier = 1;
        burstCo = null;
    }
}
