/*
 * Connects every Movement under this object to PlayerDeath's static events: a death disables each
 * one and a reset enables it again. The list is gathered once in Awake, so Movements added later
 * are not included. The two public methods switch the same list on or off directly.
 */
using UnityEngine;

public class OnPlayerDeathDisableMovement : MonoBehaviour
{
    Movement[] movements;

    void Awake()
    {
        movements = GetComponentsInChildren<Movement>();
    }

    void OnEnable()
    {
        foreach (Movement movement in movements)
        {
            // Subscribing happens on each enable and unsubscribing on each disable, so while
            // disabled these Movements ignore deaths and resets.
            PlayerDeath.OnDeath += movement.DisableMovement;
            PlayerDeath.OnReset += movement.EnableMovement;
        }
    }

    void OnDisable()
    {
        foreach (Movement movement in movements)
        {
            PlayerDeath.OnDeath -= movement.DisableMovement;
            // The static events outlive this object, so the handlers have to be removed here with
            // the same method groups.
            PlayerDeath.OnReset -= movement.EnableMovement;
        }
    }

    public void EnableAllMovement()
    {
        foreach (Movement movement in movements)
        {
            movement.EnableMovement();
        }
    }
    public void DisableAllMovement()
    {
        foreach (Movement movement in movements)
        {
            movement.DisableMovement();
        }
    }
}
