/*
 * Checks item lookups, colour fades, list selection, touch-distance scoring and round-time star
 * scoring. The scorer tests share a builder that scores touches against a target at the origin
 * with four slider segments, and the star tests share one that starts a round in Level2 with three
 * star events. All timing comes from frames of 0.25 s.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

public class ScoringAndItemsTests : SceneTest
{
    readonly List<string> log = new List<string>();

    [Fact]
    public void CheckForItemFiresHasOrMissingByName()
    {
        GameObject go = Make("Inventory");
        // Only items named "Key" and "Map" are held, so "Sword" takes the missing branch.
        var items = new List<InventoryItemInfo> { new InventoryItemInfo { itemName = "Key" }, new InventoryItemInfo { itemName = "Map" } };
        Add<InventoryManager>(go, "Inventory", new Inventory { Items = items });
        InvokeEventIfHasItem check = Add<InvokeEventIfHasItem>(go, "onHasItemUnityEvent", Event(() => log.Add("has")),
            "onMissingItemUnityEvent", Event(() => log.Add("missing")));
        go.SetActive(true);

        check.CheckForItem("Map");
        check.CheckForItem("Sword");
        Assert.Equal(new[] { "has", "missing" }, log);
    }

    [Fact]
    public void LerpTargetsFadeSpriteTilemapAndImageToColourThenSharedAlpha()
    {
        Color red = new Color(1f, 0f, 0f), blue = new Color(0f, 0f, 1f);
        GameObject go = Make("Fader"), s = Make("S"), t = Make("T"), i = Make("I");
        SpriteRenderer sprite = s.AddComponent<SpriteRenderer>();
        Tilemap map = t.AddComponent<Tilemap>();
        Image image = i.AddComponent<Image>();
        var targets = new[]
        {
            Add<LerpToTargetColor>(s, "lerpsSpriteRendererColor", true, "targetColor", red, "lerpSpeed", 2f),
            Add<LerpToTargetColor>(t, "lerpsTileMapColor", true, "tileMap", map, "targetColor", blue, "lerpSpeed", 2f),
            Add<LerpToTargetColor>(i, "image", image, "targetColor", red, "lerpSpeed", 2f),
        };
        LerpTargetsToColor all = Add<LerpTargetsToColor>(go, "lerpToTargetColors", targets);
        foreach (GameObject o in new[] { go, s, t, i }) o.SetActive(true);

        // With lerpSpeed 2 and 0.25 s frames each frame covers half the way, so from white the
        // sprite is at (1, 0.5, 0.5) after one frame and has reached the target by the third.
        all.LerpAllTargets();
        Run(1);
        Assert.Equal(new Color(1f, 0.5f, 0.5f), sprite.color);
        Run(2);
        Assert.Equal(new[] { red, blue, red }, new[] { sprite.color, map.color, image.color });
        all.SetTargetAlpha(0.25f);
        // Only alpha moves to the shared 0.25, so each target keeps its own colour.
        all.LerpAllTargetsToAlpha();
        Run(3);
        Assert.Equal(new Color(1f, 0f, 0f, 0.25f), sprite.color);
        Assert.Equal(new Color(0f, 0f, 1f, 0.25f), map.color);
    }

    [Fact]
    public void SetListTargetShowsOnlyTargetWithItsSprite()
    {
        GameObject list = Make("List"), a = Make("A"), b = Make("B"), c = Make("C");
        Image image = list.AddComponent<Image>();
        Add<EnableObjectFromList>(list, "objects", new List<GameObject> { a, b, c }, "image", image);
        Sprite sb = new Sprite(), sc = new Sprite();
        ObjectTarget tb = Add<ObjectTarget>(list, "Object", b, "Sprite", sb), tc = Add<ObjectTarget>(list, "Object", c, "Sprite", sc);
        // B starts inactive; SetListTarget turns on only its own object in the list and puts its
        // sprite on the image.
        foreach (GameObject o in new[] { list, a, c }) o.SetActive(true);

        tb.SetListTarget();
        Assert.Equal(new[] { false, true, false }, new[] { a.activeSelf, b.activeSelf, c.activeSelf });
        Assert.Same(sb, image.sprite);
        tc.SetListTarget();
        Assert.Equal(new[] { false, false, true }, new[] { a.activeSelf, b.activeSelf, c.activeSelf });
        Assert.Same(sc, image.sprite);
    }

    /// <summary>
    /// Set by Scorer so the scorer tests can read the percentage text and slider.
    /// </summary>
    Text text;
    Slider slider;

    ProximityBasedScorer Scorer()
    {
        AddInput();
        GameObject go = Make("Scorer"), target = Make("Target");
        text = go.AddComponent<Text>();
        slider = go.AddComponent<Slider>();
        ProximityBasedScorer scorer = Add<ProximityBasedScorer>(go, "targetPoint", target.transform, "passingPercentage", 75f,
            "percentageText", text, "progressSlider", slider, "totalScoreSegmentNum", 4,
            "onPassUnityEvent", Event(() => log.Add("pass")), "onFailUnityEvent", Event(() => log.Add("fail")));
        go.SetActive(true);
        target.SetActive(true);
        scorer.SetScoringActive(true);
        return scorer;
    }

    [Fact]
    public void ProximityScorerSamplesTouchShowsPercentageAndFails()
    {
        ProximityBasedScorer scorer = Scorer();
        // Four segments start the slider at one segment, 1 / 4 = 0.25.
        Assert.Equal(0.25f, slider.value);
        // A touch 0.25 from the target earns full points on every sample.
        Touch(new Vector2(0.25f, 0f), false);
        Run(4);
        Assert.Equal("100%", text.text);
        Touch(new Vector2(2f, 0f), false);
        Run(3);
        Assert.Equal("50%", text.text);
        // Moving the touch 2 units away pulls the running figure down to 50%, below
        // passingPercentage 75, so the fail event fires; the slider then moves up one segment to
        // 0.5.
        scorer.GetFinalPercentage();
        scorer.IncrementProgressSlider();
        Assert.Equal(new[] { "fail" }, log);
        Assert.Equal(0.5f, slider.value);
    }

    [Fact]
    public void ProximityScorerGivesPartialPointsBeyondFullPointDistance()
    {
        ProximityBasedScorer scorer = Scorer();
        // At 0.625 units the touch earns partial points, 75%, which passes because a percentage
        // equal to passingPercentage counts.
        Touch(new Vector2(0.625f, 0f), false);
        Run(4);
        Assert.Equal("75%", text.text);
        scorer.GetFinalPercentage();
        Assert.Equal(new[] { "pass" }, log);
    }

    RoundManager Round()
    {
        SceneManager.LoadScene("Level2");
        GameObject go = Make("Round");
        RoundManager round = Add<RoundManager>(go);
        // Three stars need at most 1 s and two stars at most 2 s; star events are 0.25 s apart,
        // and time near layer-8 enemies is cut by 50%.
        Add<TimeBasedStarScorer>(go, "starAchievedEvents", new[] { Event(() => log.Add("1")), Event(() => log.Add("2")), Event(() => log.Add("3")) },
            "threeStarTime", 1f, "twoStarTime", 2f, "delayBetweenEachStar", 0.25f, "percentageReductionOfEnemies", 50f, "enemyLayerMask", 1 << 8);
        go.SetActive(true);
        round.StartRound();
        return round;
    }

    [Fact]
    public void StarScorerAwardsStarsFromRoundTimeAndSavesPerScene()
    {
        RoundManager round = Round();
        // Six frames make 1.5 s, between the two limits, so two stars; the score is saved only on
        // the frame after the star events.
        Run(6);
        round.FinishRound();
        Run(1);
        Assert.Equal(new[] { "1", "2" }, log);
        Assert.Equal(0, PlayerPrefs.GetInt("Level2Score"));
        Run(1);
        Assert.Equal(2, PlayerPrefs.GetInt("Level2Score"));
    }

    [Fact]
    public void StarScorerTakesShareOfTimeNearEnemiesOffAndThresholdsAreInclusive()
    {
        GameObject enemy = Make("Enemy", 1f);
        enemy.layer = 8;
        enemy.AddComponent<CircleCollider2D>();
        enemy.SetActive(true);
        RoundManager round = Round();
        // With the enemy at (1, 0) the whole round, half of the 2 s comes off, leaving 1 s, which
        // still earns three stars because the limit is inclusive.
        Run(8);
        round.FinishRound();
        Run(3);
        Assert.Equal(new[] { "1", "2", "3" }, log);
        Assert.Equal(3, PlayerPrefs.GetInt("Level2Score"));
    }
}
