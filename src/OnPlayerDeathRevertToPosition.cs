/*
 * Records this object's position at Start and moves the object back there on each PlayerDeath
 * reset, as long as the component is enabled.
 */
using UnityEngine;

public class OnPlayerDeathRevertToPosition : MonoBehaviour
{
    Vector2 originalPosition;

    void Start()
    {
        // Stored as a Vector2, so a reset also puts z at 0.
        originalPosition = transform.position;
    }

    void OnEnable()
    {
        PlayerDeath.OnReset += ResetPosition;
    }

    void OnDisable()
    {
        PlayerDeath.OnReset -= ResetPosition;
    }

    public void ResetPosition()
    {
        transform.position = originalPosition;
    }
}
