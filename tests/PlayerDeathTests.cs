/*
 * Checks PlayerDeath and the components that react to it. Die stops the body, movement and any
 * follower, and InvokeReset brings back the saved position, removes rotation and lets movement and
 * following start again. The static OnDeath and OnReset events fire ahead of the matching
 * UnityEvents.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerDeathTests : SceneTest
{
    [Fact]
    public void DeathStopsMovementAndFollowingResetRestoresThem()
    {
        // IsInWater is static, so it is set here and an earlier test's value cannot carry over.
        WaterDetector.IsInWater = false;
        GameObject player = Make("Player"), enemy = Make("Enemy", 3f);
        player.tag = "Player";
        player.AddComponent<CircleCollider2D>();
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        PlayerDeath death = Add<PlayerDeath>(player);
        Add<WaveMovement>(player, "moveSpeedInAir", 1f);
        Add<OnPlayerDeathDisableMovement>(player);
        Add<OnPlayerDeathRemoveRotation>(player, "transforms", new[] { player.transform });
        Add<OnPlayerDeathRevertToPosition>(player);
        Add<FollowTagWithinRange>(enemy, "tagToFollow", "Player");
        Add<OnPlayerDeathStopFollowing>(enemy);
        player.SetActive(true);
        enemy.SetActive(true);

        Run(2);
        Assert.NotEqual(Vector3.zero, player.transform.position);
        Assert.True(enemy.transform.position.x < 3f);
        player.transform.eulerAngles = new Vector3(0f, 0f, 90f);
        // With a zero delay, one frame is enough for the enemy to stop, and its position must then
        // stay fixed.
        death.Die(0f);
        Run(1);
        Vector3 stopped = enemy.transform.position;
        Run(2);
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.Equal(stopped, enemy.transform.position);

        // The reset returns the player to the origin it started at and clears the 90° turn.
        death.InvokeReset();
        Assert.Equal(Vector3.zero, player.transform.position);
        Assert.Equal(Vector3.zero, player.transform.eulerAngles);
        Run(1);
        Assert.NotEqual(Vector2.zero, body.velocity);
        Assert.NotEqual(stopped, enemy.transform.position);
    }

    [Fact]
    public void DieAfterDelayStopsBodyAndResetRespawnsOnPlayerLayer()
    {
        var log = new List<string>();
        PlayerDeath.Death onDeath = () => log.Add("death"), onReset = () => log.Add("reset");
        // Layer 9 is named "Player" so the reset can put both the player and its child feet back
        // on it.
        LayerMask.SetLayerName(9, "Player");
        GameObject player = Make("Player"), feet = Make("Feet", 0f, -1f, player.transform);
        player.AddComponent<BoxCollider2D>();
        feet.AddComponent<CircleCollider2D>();
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        body.velocity = new Vector2(2f, 0f);
        PlayerDeath death = Add<PlayerDeath>(player, "OnDieUnityEvent", Event(() => log.Add("die")),
            "OnRespawnUnityEvent", Event(() => log.Add("respawn")));
        player.SetActive(true);
        feet.SetActive(true);
        PlayerDeath.OnDeath += onDeath;
        PlayerDeath.OnReset += onReset;

        // A 0.5 s delay is two 0.25 s frames: nothing after one, then the static OnDeath before
        // OnDieUnityEvent after the second.
        death.Die(0.5f);
        Run(1);
        Assert.Empty(log);
        Run(1);
        Assert.Equal(new[] { "death", "die" }, log);
        Assert.Equal(Vector2.zero, body.velocity);
        death.InvokeReset();
        PlayerDeath.ResetColliders();
        // Static events outlive the test object, so the handlers are removed before asserting.
        PlayerDeath.OnDeath -= onDeath;
        PlayerDeath.OnReset -= onReset;
        Assert.Equal(new[] { "death", "die", "reset", "respawn" }, log);
        Assert.Equal(9, player.layer);
        Assert.Equal(9, feet.layer);
    }
}
