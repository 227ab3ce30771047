using UnityEngine;

/// <summary>
/// Holds whether the game is paused, for a pause button's event to set.
/// </summary>
public class PauseController : MonoBehaviour
{
    public static bool IsGamePaused;

    public void SetPaused(bool isPaused)
    {
        IsGamePaused = isPaused;
    }
}
