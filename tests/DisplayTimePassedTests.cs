/*
 * Checks that the per-scene timer shows the seconds saved under the scene name, counts only while
 * switched on and not paused, and is cleared by a reset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DisplayTimePassedTests : SceneTest
{
    [Fact]
    public void CountsWhileActiveAndNotPausedShowsAndSavesPerScene()
    {
        SceneManager.LoadScene("Level1");
        PlayerPrefs.SetFloat("Level1Timer", 58f);
        GameObject timer = Make("Timer");
        Text text = timer.AddComponent<Text>();
        DisplayTimePassed display = timer.AddComponent<DisplayTimePassed>();
        PauseController pause = Add<PauseController>(timer);
        timer.SetActive(true);

        // Five frames before SetTimerActive leave the saved 58 s untouched, so counting needs the
        // explicit switch.
        Run(5);
        Assert.Equal("0:58", text.text);
        display.SetTimerActive(true);
        // Twelve frames of 0.25 s add 3 s, so 58 becomes 61, shown as 1:01.
        Run(12);
        Assert.Equal("1:01", text.text);
        pause.SetPaused(true);
        Run(12);
        pause.SetPaused(false);
        Assert.Equal(61f, PlayerPrefs.GetFloat("Level1Timer"), 2);

        display.ResetTimer();
        Assert.Equal(0f, PlayerPrefs.GetFloat("Level1Timer"));
    }
}
