/*
 * Starts and finishes rounds. It raises static events for code listeners and Inspector events for
 * scene objects, and records whether a round is running in the static InGame flag.
 */
using UnityEngine;
using UnityEngine.Events;

public class RoundManager : MonoBehaviour
{
    public delegate void Round();
    public static event Round OnRoundStart, OnRoundFinish;
    public static bool InGame;
    [SerializeField]
    UnityEvent onRoundStartUnityEvent, onRoundFinishUnityEvent;


    #region Public Functions

    public void StartRound() 
    {
        if (OnRoundStart != null)
        {
            OnRoundStart();
        }

        onRoundStartUnityEvent.Invoke();
        // InGame changes only after every listener has run, so during the start events listeners
        // still see false.
        InGame = true;
    }

    public void FinishRound() 
    {

        if (OnRoundFinish != null)
        {
            OnRoundFinish();
        }


        onRoundFinishUnityEvent.Invoke();
        // Likewise, listeners still see true during the finish events.
        InGame = false;
    }

    #endregion

}
