/*
 * Runs one player through a hurt, a death and a respawn to check how Health works with
 * CheckpointManager, StartingPoint and PlayerDeath. A hit that leaves health above zero sends the
 * player to the latest checkpoint. Reaching zero sends them to the starting point and hides the
 * body and collider, and after respawnTime everything comes back with full health saved under the
 * scene name.
 */
using System.Linq;
using MG;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HealthTests : SceneTest
{
    [Fact]
    public void DamageSendsBackToTheCheckpointAndZeroHealthDiesThenRespawnsRestored()
    {
        SceneManager.LoadScene("Cave");
        Make("Start", 1, 1).AddComponent<StartingPoint>().gameObject.SetActive(true);
        GameObject player = Make("Player", 9, 0);
        GameObject body = Make("Body", 9, 0, player.transform);
        body.SetActive(true);
        SpriteRenderer sprite = body.AddComponent<SpriteRenderer>();
        GameObject[] hearts = { Make("Heart1"), Make("Heart2"), Make("Heart3") };
        Collider2D collider = player.AddComponent<CircleCollider2D>();
        player.AddComponent<Rigidbody2D>();
        int deaths = 0;
        Add<PlayerDeath>(player, "OnDieUnityEvent", Event(() => deaths++));
        Health health = Add<Health>(player, "StartingHealth", 3f, "hearts", hearts, "objectsToDeactivate", new[] { body },
            "collidersToDeactivate", new[] { collider }, "restartsLevelOnZeroHealth", true, "respawnTime", 1f);
        CheckpointManager checkpoints = Add<CheckpointManager>(Make("Checkpoints"), "player", player.transform);
        checkpoints.gameObject.SetActive(true);
        checkpoints.SetCheckpoint(Make("Checkpoint", 5, 0).transform);
        player.SetActive(true);

        // From 3 health, a 1-point hit leaves 2, so only the third heart turns off, the sprite
        // goes red and the player jumps to the checkpoint at (5, 0).
        health.TakeDamage(1f);
        Assert.Equal(new Color(1f, 0f, 0f, 1f), sprite.color);
        Assert.Equal(new[] { true, true, false }, hearts.Select(heart => heart.activeSelf));
        Assert.Equal(2f, PlayerPrefs.GetFloat("CaveHealth"));
        Assert.Equal(new Vector3(5, 0, 0), player.transform.position);
        // While damage is off, even a 5-point hit changes nothing.
        health.DeactivateDamage();
        health.TakeDamage(5f);
        Assert.Equal(2f, health.CurrentHealth);

        health.ActivateDamage();
        health.TakeDamage(2f);
        Assert.True(health.IsDead && !body.activeSelf && !collider.enabled);
        Assert.Equal(new Vector3(1, 1, 0), player.transform.position);
        // Three 0.25 s frames fire the death event once, and two more pass the 1 s respawnTime and
        // restore the body, collider and hearts.
        Run(3);
        Assert.Equal(1, deaths);
        Run(2);
        Assert.True(!health.IsDead && body.activeSelf && collider.enabled);
        Assert.All(hearts, heart => Assert.True(heart.activeSelf));
        Assert.Equal(3f, PlayerPrefs.GetFloat("CaveHealth"));
        Assert.Equal(3f, Live<Health>(Make("Enemy")).CurrentHealth);
    }
}
