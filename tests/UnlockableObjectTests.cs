/*
 * Exercises UnlockableObject tier links, the PlayerPrefs keys it writes, and availability and
 * unlocking driven by TimeStampUnlock time stamps. Each test wires components by field name,
 * activates them, calls public methods and advances frames with Run before asserting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UnlockableObjectTests : SceneTest
{
    [Fact]
    public void UnlockingEveryLowerTierUnlocksTheTiersAboveAndSavesState()
    {
        UnlockableObject top = Make("Top").AddComponent<UnlockableObject>(), middle = Make("Middle").AddComponent<UnlockableObject>();
        UnlockableObject left = Make("Left").AddComponent<UnlockableObject>(), right = Make("Right").AddComponent<UnlockableObject>();
        // Top has one lower tier and Middle has two, so Middle unlocks only once both Left and
        // Right are unlocked, and that in turn unlocks Top.
        top.Set("lowerTierUnlockables", new[] { middle });
        middle.Set("higherTierUnlockable", top).Set("lowerTierUnlockables", new[] { left, right });
        left.Set("higherTierUnlockable", middle);
        right.Set("higherTierUnlockable", middle);
        foreach (UnlockableObject node in new[] { top, middle, left, right }) node.gameObject.SetActive(true);

        left.UnlockObject();
        Assert.False(middle.IsUnlocked);
        right.UnlockObject();
        Assert.True(middle.IsUnlocked && top.IsUnlocked);
        // Each state key is the object's name followed by its higher tiers' names and "State":
        // Middle gives MiddleTopState and Right gives RightMiddleTopState.
        Assert.Equal("Unlocked", PlayerPrefs.GetString("MiddleTopState"));
        right.LockObject();
        // Locking a lower tier is saved under that tier's own key.
        Assert.Equal("Locked", PlayerPrefs.GetString("RightMiddleTopState"));
    }

    [Fact]
    public void TimedUnlockCountsDownWholeHoursOnTextAndBuildIcon()
    {
        GameObject icon = PlayerLoop.CreatePrefab("BuildIcon");
        icon.AddComponent<ImageFill>().Set("image", icon.AddComponent<Image>());
        GameObject icons = Make("Icons");
        Text countdown = Make("Countdown").AddComponent<Text>();
        GameObject node = Make("Forge");
        node.AddComponent<TimeStampUnlock>();
        UnlockableObject forge = Add<UnlockableObject>(node, "isTimeStampUnlocked", true, "addsBuildIcons", true, "buildIcon", icon,
            "buildIconGroup", icons.AddComponent<VerticalLayoutGroup>(), "timeCountdownText", countdown, "unlockButton", node.AddComponent<Button>());
        node.SetActive(true);

        // One hour, two minutes and thirty seconds is 62.5 minutes, or 3750 seconds. The text
        // therefore starts with the 62 whole minutes, and buildTime falls in 3740 to 3750 once
        // frame time has passed.
        forge.SetUnlockTimeStamp(DateTime.Now.AddHours(1).AddMinutes(2).AddSeconds(30));
        Run(1);

        Assert.StartsWith("62:", countdown.text);
        ImageFill fill = icons.transform.GetChild(0).GetComponent<ImageFill>();
        Assert.InRange(fill.buildTime, 3740f, 3750f);
        // Almost none of the build time has passed, so the fill is still near empty.
        Assert.InRange(fill.GetComponent<Image>().fillAmount, 0f, 0.01f);
    }

    [Fact]
    public void WaitsSurviveAReEnableAndFinishWhenTheirTimePasses()
    {
        GameObject node = Make("Mine");
        TimeStampUnlock timeStamps = node.AddComponent<TimeStampUnlock>();
        int madeAvailable = 0;
        UnlockableObject mine = Add<UnlockableObject>(node, "isTimeStampUnlocked", true, "availableForUnlockAtStart", false,
            "unlockButton", node.AddComponent<Button>(), "onAvailableUnityEvent", Event(() => madeAvailable++));
        node.SetActive(true);

        // A time stamp already in the past makes the object available on the next frame. This
        // fires onAvailableUnityEvent exactly once and saves "true" under the name plus
        // "Available".
        mine.SetAvailableTimeStamp(DateTime.Now.AddSeconds(-1));
        Run(1);
        Assert.Equal(1, madeAvailable);
        Assert.Equal("true", PlayerPrefs.GetString("MineAvailable"));

        mine.SetUnlockTimeStamp(DateTime.Now.AddSeconds(-1));
        // Turning the object off and on checks that the pending unlock wait is picked up again
        // after it is re-enabled.
        node.SetActive(false);
        node.SetActive(true);
        Run(1);
        Assert.True(mine.IsUnlocked);
        Assert.False(timeStamps.CheckIfTimeStampHasPassed(""));
    }
}
