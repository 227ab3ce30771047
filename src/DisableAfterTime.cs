/*
 * Deactivates this GameObject after a delay in seconds. The countdown starts either on its own
 * each time the object is enabled or on demand through Disable, and both paths run the same
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisableAfterTime : MonoBehaviour
{
    [SerializeField]
    float delay;
    [SerializeField]
    bool startsCountdownOnEnable;

    public DisableAfterTime()
    {
        delay = 1f;
        startsCountdownOnEnable = true;
    }

    void OnEnable()
    {
        if (startsCountdownOnEnable)
        {
            // Deactivating the object stops this component's coroutines, so each later enable
            // starts a fresh countdown.
            StartCoroutine(DisableCo(delay));
        }

    }

    /// <summary>
    /// Calling this while a countdown is running starts a second, independent one, and whichever
    /// finishes first deactivates the object.
    /// </summary>
    public void Disable(float delay)
    {
        StartCoroutine(DisableCo(delay));
    }

    IEnumerator DisableCo(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(false);
    }
}
