/*
 * Checks Platform moving its child base among three points at x = 0, 2 and 4, both looping and
 * ping-ponging, with reached, going-up and going-down events and the current index saved in
 * PlayerPrefs. It also checks WaterDetector against a water-layer box, and WaveMovement's swim
 * speed, burst and wobble in water and its fall in air.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlatformAndSwimTests : SceneTest
{
    readonly List<string> log = new List<string>();

    /// <summary>
    /// Each point logs "r", "u" or "d" plus its index into the shared log, and one frame runs so
    /// the platform has started before the test drives it.
    /// </summary>
    Platform MakePlatform(bool loops)
    {
        GameObject go = Make("Platform");
        var points = new List<Point>();
        for (int i = 0; i < 3; i++)
        {
            string n = i.ToString();
            points.Add(new Point
            {
                PointTransform = Make("Point" + n, 2f * i).transform,
                OnPointReachedUnityEvent = Event(() => log.Add("r" + n)),
                OnPointReachedGoingUpUnityEvent = Event(() => log.Add("u" + n)),
                OnPointReachedGoingDownUnityEvent = Event(() => log.Add("d" + n)),
            });
        }
        Platform platform = Add<Platform>(go, "PlatformBase", Make("Base", 9f, 0f, go.transform).transform, "moveSpeed", 2f, "points", points, "loopsThroughPoints", loops);
        go.SetActive(true);
        Run(1);
        return platform;
    }

    /// <summary>
    /// A 40 × 10 box on layer 4 at the origin, so y = 0 is inside and y = 9 is outside.
    /// </summary>
    static void Water()
    {
        GameObject water = Make("Water");
        water.layer = 4;
        water.AddComponent<BoxCollider2D>().size = new Vector2(40f, 10f);
        water.SetActive(true);
    }

    [Fact]
    public void LoopsThroughPointsFiringEventsAndSavingIndexThenMovesToChosenPoints()
    {
        Platform platform = MakePlatform(true);
        Transform top = platform.PlatformBase;
        // The saved index key is built from the platform object's instance ID.
        string key = platform.gameObject.GetInstanceID() + "CurrentIndex";
        platform.MovePoints(2);
        platform.MoveToPoint(0);
        Run(4);
        Assert.Equal((4f, 2), (top.position.x, PlayerPrefs.GetInt(key)));
        // Looping on from index 2 wraps round to index 0 at x = 0.
        platform.MoveDefaultNumberOfPoints();
        Run(2);
        Assert.Equal((0f, 0), (top.position.x, PlayerPrefs.GetInt(key)));
        Assert.Equal(new[] { "u0", "r1", "u1", "r2", "u2", "u2", "r0", "u0" }, log);
        platform.MoveToFurthestPointFromStart();
        Run(2);
        Assert.Equal((4f, 2), (top.position.x, PlayerPrefs.GetInt(key)));
        platform.MoveToPoint(1);
        Run(2);
        Assert.Equal((2f, 1), (top.position.x, PlayerPrefs.GetInt(key)));
    }

    [Fact]
    public void PingPongTurnsBackOnlyAtTheEnds()
    {
        Platform platform = MakePlatform(false);
        // From the last point, three single steps go 2 to 1, 1 to 0, then turn back 0 to 1, ending
        // at x = 2.
        platform.MoveToFurthestPointFromStart();
        Run(2);
        log.Clear();
        for (int i = 0; i < 3; i++)
        {
            platform.MovePoints(1);
            Run(2);
        }
        Assert.Equal(2f, platform.PlatformBase.position.x);
        Assert.Equal(new[] { "d2", "r1", "d1", "d1", "r0", "d0", "u0", "r1", "u1" }, log);
        for (int i = 0; i < 2; i++)
        {
            // From point 1, two steps reach the end at point 2 and turn back to point 1, so x is 2
            // after each pair.
            platform.MovePoints(2);
            Run(4);
            Assert.Equal(2f, platform.PlatformBase.position.x);
        }
    }

    [Fact]
    public void WaterEnterAndLeaveFireOncePerChange()
    {
        Water();
        int enter = 0, leave = 0;
        GameObject diver = Make("Diver", 0f, 9f);
        Add<WaterDetector>(diver, "detectionPoint", diver.transform, "waterLayer", 1 << 4,
            "onEnterWaterUnityEvent", Event(() => enter++), "onLeaveWaterUnityEvent", Event(() => leave++));
        diver.SetActive(true);
        // The diver starts at y = 9, outside the water, so the first frames raise the leave event
        // once.
        Run(2);
        Assert.Equal((0, 1), (enter, leave));
        diver.transform.position = Vector3.zero;
        Run(2);
        Assert.True(WaterDetector.IsInWater);
        Assert.Equal((1, 1), (enter, leave));
        diver.transform.position = new Vector3(0f, 9f);
        Run(2);
        Assert.False(WaterDetector.IsInWater);
        Assert.Equal((1, 2), (enter, leave));
    }

    [Fact]
    public void SwimsByInputBurstsAndWobblesThenSinksInAir()
    {
        AddInput();
        Water();
        int begin = 0, end = 0;
        GameObject swimmer = Make("Swimmer");
        Rigidbody2D body = swimmer.AddComponent<Rigidbody2D>();
        Add<WaterDetector>(swimmer, "detectionPoint", swimmer.transform, "waterLayer", 1 << 4);
        Add<WaveMovement>(swimmer, "moveSpeedInWater", 4f, "moveSpeedInAir", 2f, "minVelocityMagnitudeToApplyWave", 6f, "dampingInAir", 0.25f,
            "canBurst", true, "burstLength", 0.5f, "OnBurstBegin", Event(() => begin++), "OnBurstEnd", Event(() => end++));
        swimmer.SetActive(true);
        Input.SetAxis("Horizontal", 1f);
        Run(1);
        // Horizontal input alone gives moveSpeedInWater, 4.
        Assert.Equal(new Vector2(4f, 0f), body.velocity);
        Input.SetButton("Burst", true);
        Run(2);
        // Holding Burst raises the speed to 8; within burstLength 0.5 s, begin and end each fire
        // once by the next frame.
        Assert.Equal(new Vector2(8f, 0f), body.velocity);
        Run(1);
        // At speed 8, above minVelocityMagnitudeToApplyWave 6, the vertical velocity takes a sine
        // wobble scaled by that speed.
        Assert.Equal(8f * Mathf.Sin(2f), body.velocity.y, 3);
        Assert.Equal((1, 1), (begin, end));
        swimmer.transform.position = new Vector3(0f, 50f);
        Run(1);
        // At y = 50 the swimmer is out of the water, and after one frame it falls at 2 units per
        // second.
        Assert.Equal(-2f, body.velocity.y, 3);
    }
}
