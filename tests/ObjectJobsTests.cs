/*
 * Covers small single-purpose components, each driven through its public calls or by frames of
 * 0.25 s: key-press events, self-destroying particles, timed disabling, instant moves, round start
 * and finish, and spawning a prefab.
 */
using UnityEngine;
using Xunit;

public class ObjectJobsTests : SceneTest
{
    /// <summary>
    /// Records the transform of the last object it woke on, so the spawn test can find a copy it
    /// holds no reference to.
    /// </summary>
    class Probe : MonoBehaviour
    {
        internal static Transform Last;
        void Awake() => Last = transform;
    }

    [Fact]
    public void AnyKeyEventFiresOnNewPressesOnceIfSetAndOnInvoke()
    {
        int once = 0, every = 0;
        GameObject door = Make("Door");
        var a = Live<AnyKeyEvent>(Make("A"), "onKeyPress", Event(() => once++), "executeOnlyOnce", true, "objectToActivate", door);
        Live<AnyKeyEvent>(Make("B"), "onKeyPress", Event(() => every++));
        // Space held over two frames counts as one press, and the later "a" press reaches B but
        // not A, which is limited to once.
        Input.SetButton("space", true);
        Run(2);
        Input.SetButton("a", true);
        Run(1);
        Assert.Equal((1, 2), (once, every));
        // Invoke still raises A's event after its single key press has been used, and Activate
        // turns on the door.
        a.Invoke();
        a.Activate();
        Assert.Equal(2, once);
        Assert.True(door.activeSelf);
    }

    [Fact]
    public void ParticleIsDestroyedWhenItStopsPlaying()
    {
        GameObject spark = Make("Spark");
        Add<ParticleSystem>(spark, "duration", 1f);
        Live<DestroyParticleOnFinish>(spark);
        // With a 1 s duration, three frames (0.75 s) leave the spark alive and the fourth destroys
        // it, after which it compares equal to null.
        Run(3);
        Assert.True(spark != null);
        Run(1);
        Assert.True(spark == null);
    }

    [Fact]
    public void DisableAfterTimeCountsFromEnableOrDisableCall()
    {
        GameObject a = Live<DisableAfterTime>(Make("A")).gameObject;
        var b = Live<DisableAfterTime>(Make("B"), "startsCountdownOnEnable", false);
        Run(4);
        Assert.Equal((false, true), (a.activeSelf, b.gameObject.activeSelf));
        a.SetActive(true);
        b.Disable(0.5f);
        // A is off after 1 s of frames, while B waits for a Disable call; re-enabling A restarts
        // its count, so it is still on 0.5 s later, when B's 0.5 s delay has already run out.
        Run(2);
        Assert.True(a.activeSelf);
        Assert.False(b.gameObject.activeSelf);
        Run(2);
        Assert.False(a.activeSelf);
    }

    [Fact]
    public void MoveToPointImmediateJumpsToEachPoint()
    {
        Transform p1 = Make("P1", 2, 3).transform, p2 = Make("P2", -4, 1).transform;
        var mover = Live<MoveToPointImmediate>(Make("Mover"), "targetTransform", p1);
        mover.MoveToTransform();
        Assert.Equal(new Vector2(2, 3), (Vector2)mover.transform.position);
        mover.SetPoint(p2);
        mover.MoveToTransform();
        Assert.Equal(new Vector2(-4, 1), (Vector2)mover.transform.position);
    }

    [Fact]
    public void RoundHandlersRunBeforeInGameChanges()
    {
        RoundManager.InGame = false;
        string log = "";
        // Lowercase letters log the static handlers and capitals the UnityEvents, each followed by
        // InGame, so the expected string shows both start handlers seeing False before it turns
        // True and both finish handlers seeing True before it turns False.
        RoundManager.Round start = () => log += "s" + RoundManager.InGame, finish = () => log += "f" + RoundManager.InGame;
        RoundManager.OnRoundStart += start;
        RoundManager.OnRoundFinish += finish;
        var round = Live<RoundManager>(Make("Round"), "onRoundStartUnityEvent", Event(() => log += "S" + RoundManager.InGame),
            "onRoundFinishUnityEvent", Event(() => log += "F" + RoundManager.InGame));
        round.StartRound();
        log += RoundManager.InGame;
        round.FinishRound();
        RoundManager.OnRoundStart -= start;
        RoundManager.OnRoundFinish -= finish;
        Assert.Equal("sFalseSFalseTruefTrueFTrue", log);
        Assert.False(RoundManager.InGame);
    }

    [Fact]
    public void SpawnObjectCopiesPrefabHereWithItsRotation()
    {
        GameObject coin = PlayerLoop.CreatePrefab("Coin");
        coin.AddComponent<Probe>();
        coin.transform.eulerAngles = new Vector3(0, 0, 90);
        GameObject spawner = Make("Spawner", 2, 3);
        spawner.transform.eulerAngles = new Vector3(0, 0, 45);
        // The copy lands at the spawner's (2, 3) but keeps the prefab's own 90° rather than the
        // spawner's 45°.
        Live<SpawnObject>(spawner, "objectToSpawn", coin).Spawn();
        Assert.Equal(new Vector2(2, 3), (Vector2)Probe.Last.position);
        Assert.Equal(90f, Probe.Last.eulerAngles.z, 3);
    }
}
