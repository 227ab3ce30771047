/*
 * Covers components that keep their state in PlayerPrefs: wiping all keys, counting decisions,
 * showing coins, true or false flags, replaying saved stars, per-scene positions and the
 * remembered scene. Each test calls the public methods and then reads the keys back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerPrefsJobsTests : SceneTest
{
    [Fact]
    public void ResetPlayerPrefsWipesEveryKey()
    {
        PlayerPrefs.SetInt("Currency", 5);
        PlayerPrefs.SetString("TheKnot", "Level2");
        // Both keys read back as their defaults afterwards, showing they are gone.
        Live<ClearPlayerPrefs>(Make("Menu")).ResetPlayerPrefs();
        Assert.Equal(0, PlayerPrefs.GetInt("Currency"));
        Assert.Equal("", PlayerPrefs.GetString("TheKnot"));
    }

    [Fact]
    public void DecisionSaverKeepsNameCountsAndMostUsed()
    {
        var saver = Live<DecisionChoiceSaver>(Make("Saver"));
        // With no counts yet, no type is most used.
        Assert.Equal("", saver.GetMostUsed());
        saver.SetName("Ana");
        saver.IncrementGood();
        saver.IncrementNeutral();
        saver.IncrementNeutral();
        Assert.Equal("Neutral", saver.GetMostUsed());
        for (int i = 0; i < 3; i++) saver.IncrementBad();
        Assert.Equal("Ana", saver.GetName());
        // Each count is stored under its own key, and the winner under DecisionOutcome.
        Assert.Equal(new[] { 1, 2, 3 }, new[] { PlayerPrefs.GetInt("Good"), PlayerPrefs.GetInt("Neutral"), PlayerPrefs.GetInt("Bad") });
        Assert.Equal("Bad", PlayerPrefs.GetString("DecisionOutcome"));
    }

    [Fact]
    public void DecisionTiesKeepTheEarlierType()
    {
        var saver = Live<DecisionChoiceSaver>(Make("Saver"));
        // With Neutral and Bad both at 2 the earlier Neutral wins, and Good at 2 then wins over
        // both, so ties go Good, then Neutral, then Bad.
        saver.IncrementNeutral();
        saver.IncrementNeutral();
        saver.IncrementBad();
        saver.IncrementBad();
        Assert.Equal("Neutral", saver.GetMostUsed());
        saver.IncrementGood();
        saver.IncrementGood();
        Assert.Equal("Good", saver.GetMostUsed());
    }

    [Fact]
    public void DisplayCurrencyShowsSavedCoins()
    {
        GameObject coins = Make("Coins");
        Text text = coins.AddComponent<Text>();
        Live<DisplayCurrency>(coins);
        Run(1);
        Assert.Equal("0", text.text);
        PlayerPrefs.SetInt("Currency", 12);
        // The text follows Currency on the frame after it changes.
        Run(1);
        Assert.Equal("12", text.text);
    }

    [Fact]
    public void BoolManagerFiresTrueOrFalseEventOnCheck()
    {
        string log = "";
        var flags = Live<PlayerPrefBoolManager>(Make("Flags"),
            "onBoolTrueWhenChecked", Event(() => log += "T"), "onBoolFalseWhenChecked", Event(() => log += "F"));
        flags.SetPlayerPrefToTrue("Door");
        flags.SetPlayerPrefToFalse("Key");
        // Door fires the true event, Key and the unset key fire the false event, and the 2 stored
        // under Odd fires neither, hence three letters for four keys.
        PlayerPrefs.SetInt("Odd", 2);
        foreach (string key in new[] { "Door", "Key", "Unset", "Odd" }) flags.CheckPlayerPref(key);
        Assert.Equal("TFF", log);
    }

    [Fact]
    public void RecoverStarScoreReplaysSavedStarsOnEveryEnable()
    {
        string log = "";
        PlayerPrefs.SetInt("Level1Score", 2);
        var stars = Live<RecoverStarScore>(Make("Stars"), "levelName", "Level1",
            "starEvents", new[] { Event(() => log += 1), Event(() => log += 2), Event(() => log += 3) });
        // Score 2 replays the first two star events on each enable: once from Live and once after
        // this toggle.
        stars.gameObject.SetActive(false);
        stars.gameObject.SetActive(true);
        Assert.Equal("1212", log);
    }

    [Fact]
    public void SavePositionRestoresPerScene()
    {
        SceneManager.LoadScene("Level1");
        Transform player = Live<SavePosition>(Make("Player", 1, 2)).transform;
        player.position = new Vector2(3, -1.5f);
        // The position is saved by the next frame and a new object in Level1 takes it over, while
        // one in Level2 keeps its own (9, 9).
        Run(1);
        Assert.Equal(new Vector2(3, -1.5f), (Vector2)Live<SavePosition>(Make("Player", 9, 9)).transform.position);
        SceneManager.LoadScene("Level2");
        Assert.Equal(new Vector2(9, 9), (Vector2)Live<SavePosition>(Make("Player", 9, 9)).transform.position);
    }

    [Fact]
    public void SceneLoaderLoadsRemembersResumesAndResets()
    {
        string Active() => SceneManager.GetActiveScene().name;
        SceneManager.LoadScene("Menu");
        var loader = Live<SceneLoader>(Make("Loader"));
        // With no target saved, loading the target leaves Menu active, and LoadLastScene falls
        // back to TheKnot.
        loader.LoadTargetScene();
        Assert.Equal("Menu", Active());
        loader.LoadLastScene();
        Assert.Equal("TheKnot", Active());
        loader.SetTargetScene("Level2");
        Assert.Equal("Level2", PlayerPrefs.GetString("TheKnot"));
        loader.LoadTargetScene();
        Assert.Equal("Level2", Active());
        // LoadScene records Level3 as the last scene, which LoadLastScene returns to from Menu;
        // ResetStartingScene then puts TheKnot back under its key.
        loader.LoadScene("Level3");
        loader.RestartScene();
        SceneManager.LoadScene("Menu");
        loader.LoadLastScene();
        Assert.Equal("Level3", Active());
        loader.ResetStartingScene();
        Assert.Equal("TheKnot", PlayerPrefs.GetString("TheKnot"));
    }
}
