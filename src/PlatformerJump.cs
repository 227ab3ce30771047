/*
 * Applies jumps to a parent Rigidbody2D by lerping its velocity from the current value to the
 * current value plus a jump vector over 1/jumpLerpSpeed seconds. Jump works only when grounded and
 * ignores calls while a jump is running, while JumpEvenIfNotGrounded restarts the jump in any
 * state. IsJumping stays true until GroundDetector reports grounded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformerJump : MonoBehaviour
{
    public bool IsJumping { get; private set; }

    [SerializeField] private float jumpSpeed = 3;
    [SerializeField] private float jumpLerpSpeed = 1;
    [Tooltip("A jump will be executed when this input threshold is reached")]
    [SerializeField] private float minYValueForJump = 0.5f;

    private Rigidbody2D rigidB;
    private Coroutine jumpCo;

    private void OnEnable()
    {
        rigidB = GetComponentInParent<Rigidbody2D>();
    }

    private void Update()
    {
        if (GroundDetector.IsGrounded)
        {
            if (IsJumping) IsJumping = false;
        }
    }

    public void JumpEvenIfNotGrounded(float multi = 1)
    {
        IsJumping = true;

        // Input aimed mostly upward (normalized y above minYValueForJump) jumps along the input at
        // jumpSpeed and ignores multi. Any other input jumps straight up, scaled by multi; for
        // example, jumpSpeed 3 and multi 2 give (0, 6).
        Vector2 jumpVelocity = InputManager.CurrentMoveDirection.normalized.y > minYValueForJump
            ? InputManager.CurrentMoveDirection.normalized * jumpSpeed
            : Vector2.up * jumpSpeed * multi;

        if (jumpCo != null)
        {
            StopCoroutine(jumpCo);
            jumpCo = null;
        }
        jumpCo = StartCoroutine(JumpCo(jumpVelocity));
    }

    public void Jump(float multi = 1)
    {
        if (!GroundDetector.IsGrounded) return;
        IsJumping = true;

        Vector2 jumpVelocity = InputManager.CurrentMoveDirection.normalized.y > minYValueForJump
            ? InputManager.CurrentMoveDirection.normalized * jumpSpeed
            : Vector2.up * jumpSpeed * multi;

        if (jumpCo == null)
        {
            jumpCo = StartCoroutine(JumpCo(jumpVelocity));
        }
    }

    private IEnumerator JumpCo(Vector2 jumpVelocity)
    {
        Vector2 startVelocity = rigidB.velocity;
        // Downward speed is dropped, so a falling body still gets the full upward push instead of
        // having part of it cancelled.
        if (startVelocity.y < 0) startVelocity = new Vector2(startVelocity.x, 0);
        Vector2 targetVelocity = startVelocity + jumpVelocity;

        if (targetVelocity.normalized.y < minYValueForJump)
        {
            // Too-shallow angles keep their x direction, get minYValueForJump on y against it,
            // then are rescaled to jumpSpeed.
            targetVelocity = new Vector2(targetVelocity.normalized.x, minYValueForJump).normalized * jumpSpeed;
        }

        float timer = 0;
        while (timer < 1)
        {
            timer += Time.deltaTime * jumpLerpSpeed;
            rigidB.velocity = Vector2.Lerp(startVelocity, targetVelocity, timer);
            yield return null;
        }
        jumpCo = null;
    }
}
