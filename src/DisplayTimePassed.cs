/*
 * Counts elapsed seconds into a UI Text on the same object while SetTimerActive has enabled
 * counting and the game is not paused. The count is saved every frame under the active scene's
 * name plus "Timer", so re-enabling resumes from it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DisplayTimePassed : MonoBehaviour
{
    private Text timeText;
    private float secondsPassed;
    private bool canCount;

    public void SetTimerActive(bool isActive)
    {
        this.canCount = isActive;
    }

    public void ResetTimer()
    {
        secondsPassed = 0;
        PlayerPrefs.SetFloat(SceneManager.GetActiveScene().name + "Timer", secondsPassed);
    }

    private void Awake()
    {
        this.timeText = GetComponent<Text>();
    }

    private void OnEnable()
    {
        this.secondsPassed = PlayerPrefs.GetFloat(SceneManager.GetActiveScene().name + "Timer", 0);
    }

    private void Update()
    {
        if (this.canCount && !PauseController.IsGamePaused)
        {
            this.secondsPassed += Time.deltaTime;
        }

        PlayerPrefs.SetFloat(SceneManager.GetActiveScene().name + "Timer", this.secondsPassed);

        // Minutes are unpadded and seconds are padded to two digits: 125 seconds shows "2:05".
        string textString = string.Format("{0:0}:{1:00}", (int)(this.secondsPassed / 60), (int)(this.secondsPassed % 60));
        this.timeText.text = textString;
    }
}
