/*
 * Forwards enable and disable calls to the Movement that Awake caches from this object or its
 * parents.
 */
using UnityEngine;

public class ToggleMovement : MonoBehaviour
{
    private Movement movement;

    private void Awake()
    {
        movement = GetComponentInParent<Movement>();
    }

    public void EnableMovement()
    {
        movement.EnableMovement();
    }

    public void DisableMovement()
    {
        movement.DisableMovement();
    }
}
