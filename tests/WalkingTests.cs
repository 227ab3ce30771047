/*
 * Exercises platformer movement on a body above a wide ground box: patrolling, surface walking
 * with sprint, riding platforms, jumping, upright rotation on landing and toggling movement.
 * Walker builds the ground and a body with GroundDetector and PlatformerJump. Walk adds
 * MovementParallelToSurface separately, so tests can first remove the jump or add a
 * PlatformDetector. Tests drive Input axes or public methods and advance frames with Run before
 * checking position, velocity or physics material.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WalkingTests : SceneTest
{
    /// <summary>
    /// Two distinct materials let Assert.Same tell which one MovementParallelToSurface has applied.
    /// </summary>
    readonly PhysicsMaterial2D low = new PhysicsMaterial2D(), high = new PhysicsMaterial2D();

    static GameObject Walker(float x = 0f, float y = 0.125f)
    {
        LayerMask.SetLayerName(8, "Ground");
        GameObject ground = Make("Ground", 0f, -0.5f);
        ground.layer = 8;
        // The box is 1 tall and centred at -0.5, so its top is at y 0 and the default walker
        // height of 0.125 sits just above it.
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40f, 1f);
        ground.SetActive(true);
        GameObject walker = Make("Walker", x, y);
        walker.AddComponent<Rigidbody2D>();
        Add<GroundDetector>(walker, "detectionPoint", walker.transform, "groundLayerMask", LayerMask.GetMask("Ground"));
        Add<PlatformerJump>(walker, "jumpLerpSpeed", 2f);
        return walker;
    }

    void Walk(GameObject walker) =>
        Add<MovementParallelToSurface>(walker, "moveSpeed", 2f, "sprintSpeed", 4f, "lowFrictionMaterial", low, "highFrictionMaterial", high, "sticksToGround", true);

    [Fact]
    public void PatrolTurnsBackPastDistanceFromStart()
    {
        GameObject guard = Make("Guard", 10f);
        Rigidbody2D body = guard.AddComponent<Rigidbody2D>();
        Add<MoveBackAndForth>(guard, "moveSpeed", 4f, "distanceFromCenter", 1f);
        guard.SetActive(true);
        Run(3);
        // After three frames the guard has reached 11 (start 10 plus distanceFromCenter 1) and
        // turned to -moveSpeed. Four frames later it has reached 9 and turned back to +4.
        Assert.Equal((11f, -4f), (guard.transform.position.x, body.velocity.x));
        Run(4);
        Assert.Equal((9f, 4f), (guard.transform.position.x, body.velocity.x));
        Run(4);
        // After ResetMovement the guard moves right at +4 again, whatever its direction was
        // before.
        guard.GetComponent<MoveBackAndForth>().ResetMovement();
        Run(1);
        Assert.Equal(4f, body.velocity.x);
    }

    [Fact]
    public void WalksOnGroundSprintsOnDoubleTapUntilReleaseAndGripsWhenIdle()
    {
        AddInput();
        GameObject walker = Walker();
        Rigidbody2D body = walker.GetComponent<Rigidbody2D>();
        // Without a jump or a platform detector, it still walks and sticks to ground.
        Object.Destroy(walker.GetComponent<PlatformerJump>());
        // Destroy takes effect at the end of the frame, so this frame passes before Walk adds
        // movement without a jump.
        Run(1);
        Walk(walker);
        walker.SetActive(true);
        Run(1);
        // Idle on the ground uses the high-friction material to grip; walking switches to the low
        // one.
        Assert.Same(high, body.sharedMaterial);
        Input.SetAxis("Horizontal", 1f);
        Run(1);
        // Horizontal input of 1 gives moveSpeed 2 along the flat ground.
        Assert.Equal(new Vector2(2f, 0f), body.velocity);
        Assert.Same(low, body.sharedMaterial);
        Input.SetAxis("Horizontal", 0f);
        Run(1, 0.125f);
        Assert.Equal(Vector2.zero, body.velocity);
        Input.SetAxis("Horizontal", 1f);
        Run(1, 0.125f);
        // Before sprinting is enabled, a quick release and re-press still walks at moveSpeed.
        Assert.Equal(new Vector2(2f, 0f), body.velocity);
        // The field name is spelled as the component declares it. With it on, the same quick
        // release and re-press reaches sprintSpeed 4.
        walker.GetComponent<MovementParallelToSurface>().Set("canSPrint", true);
        Input.SetAxis("Horizontal", 0f);
        Run(1, 0.125f);
        Input.SetAxis("Horizontal", 1f);
        Run(1, 0.125f);
        Assert.Equal(new Vector2(4f, 0f), body.velocity);
        Input.SetAxis("Horizontal", 0f);
        // A full-frame release ends the sprint, so the next press walks at 2 again.
        Run(1);
        Input.SetAxis("Horizontal", 1f);
        Run(1);
        Assert.Equal(new Vector2(2f, 0f), body.velocity);
        Input.SetAxis("Horizontal", 0f);
        Input.SetAxis("Vertical", 1f);
        Run(1);
        // Vertical input alone, with no platform detector present, leaves the body still.
        Assert.Equal(Vector2.zero, body.velocity);
        walker.transform.position = new Vector2(0f, 0.75f);
        // Starting 0.75 above the ground, sticksToGround brings the walker down to y 0 within one
        // frame.
        Run(1);
        Assert.Equal(0f, walker.transform.position.y);
    }

    [Fact]
    public void PointingUpAtPlatformRidesItToItsNextPoint()
    {
        AddInput();
        LayerMask.SetLayerName(9, "Platform");
        GameObject walker = Walker();
        Add<PlatformDetector>(walker, "detectionPoint", walker.transform, "platformLayerMask", 1 << 9);
        Walk(walker);
        GameObject platform = Make("Platform", 0f, 0.5f);
        GameObject top = Make("Base", 0f, 0.5f, platform.transform);
        top.layer = 9;
        top.AddComponent<BoxCollider2D>().size = new Vector2(2f, 0.5f);
        top.SetActive(true);
        // The first point is the platform's own position at y 0.5, and the second is 4 units
        // higher.
        var points = new List<Point> { new Point { PointTransform = platform.transform }, new Point { PointTransform = Make("End", 0f, 4.5f).transform } };
        Add<Platform>(platform, "PlatformBase", top.transform, "moveSpeed", 2f, "points", points);
        platform.SetActive(true);
        walker.SetActive(true);
        Input.SetAxis("Vertical", 1f);
        Run(3);
        Assert.Same(top.transform, walker.transform.parent);
        // The walker rides the top as its child and rises by the platform's 4 units, from 0.125 to
        // 4.125. It keeps the low-friction material while riding.
        Assert.Equal(4.125f, walker.transform.position.y);
        Assert.Same(low, walker.GetComponent<Rigidbody2D>().sharedMaterial);
    }

    [Fact]
    public void JumpsOnlyWhenGroundedUnlessForced()
    {
        AddInput();
        GameObject walker = Walker();
        Rigidbody2D body = walker.GetComponent<Rigidbody2D>();
        PlatformerJump jump = walker.GetComponent<PlatformerJump>();
        walker.SetActive(true);
        Run(1);
        jump.Jump();
        Run(2);
        // A grounded jump gives an upward speed of 3.
        Assert.Equal(3f, body.velocity.y);
        body.velocity = Vector2.zero;
        jump.Jump();
        Run(1);
        // Once the body is airborne, Jump adds nothing.
        Assert.Equal(0f, body.velocity.y);
        jump.JumpEvenIfNotGrounded(2f);
        Run(1);
        // The argument 2 gives 6, twice the grounded jump's 3.
        Assert.Equal(6f, body.velocity.y);
        // A shallow jump at speed is raised toward minYValueForJump, not flattened.
        body.velocity = new Vector2(10f, 0f);
        jump.JumpEvenIfNotGrounded();
        Run(2);
        Assert.True(body.velocity.y > 1f);
    }

    [Fact]
    public void RotatesUprightOverGroundNudgingTowardItAndImmediately()
    {
        GameObject walker = Walker(-2f, 2f);
        Rigidbody2D body = walker.GetComponent<Rigidbody2D>();
        int landed = 0;
        var rotate = Add<RotateToLandUpright>(walker, "detectionPoint", walker.transform, "groundMask", 1 << 8, "transformToRotate", walker.transform,
            "detectionLength", 8f, "rotateSpeed", 2f, "onLandDetectedUnityEvent", Event(() => landed++));
        walker.transform.eulerAngles = new Vector3(0f, 0f, 350f);
        walker.SetActive(true);
        Run(1);
        // The rotation stays at 350 until rotation is switched on.
        Assert.Equal(350f, walker.transform.eulerAngles.z);
        rotate.SetRotateActive(true);
        Run(1);
        // One frame with rotateSpeed 2 turns the body from 350 to 355, halfway to upright, and
        // sets its velocity to (4, 4).
        Assert.Equal(355f, walker.transform.eulerAngles.z);
        Assert.Equal(new Vector2(4f, 4f), body.velocity);
        rotate.DisableRotate();
        Run(2);
        // After DisableRotate, two frames bring the body fully upright and fire
        // onLandDetectedUnityEvent once.
        Assert.Equal((0f, 1), (walker.transform.eulerAngles.z, landed));
        walker.transform.eulerAngles = new Vector3(0f, 0f, 30f);
        // RotateImmediate sets the body upright in the same call, without running a frame.
        rotate.RotateImmediate();
        Assert.Equal(0f, walker.transform.eulerAngles.z);
    }

    [Fact]
    public void ToggleStopsAndRestoresTheNearestMovement()
    {
        AddInput();
        GameObject walker = Walker();
        Rigidbody2D body = walker.GetComponent<Rigidbody2D>();
        Walk(walker);
        GameObject child = Make("Toggle", 0f, 0f, walker.transform);
        // The toggle sits on a child and acts on the MovementParallelToSurface of the parent
        // walker.
        ToggleMovement toggle = Add<ToggleMovement>(child);
        child.SetActive(true);
        walker.SetActive(true);
        Input.SetAxis("Horizontal", 1f);
        Run(1);
        toggle.DisableMovement();
        Run(1);
        // While disabled the walker stops even though Horizontal is still held.
        Assert.Equal(Vector2.zero, body.velocity);
        toggle.EnableMovement();
        Run(1);
        // Re-enabling restores the walk at moveSpeed 2 without a fresh press.
        Assert.Equal(new Vector2(2f, 0f), body.velocity);
    }
}
