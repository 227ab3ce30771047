/*
 * Fires a UnityEvent when any key goes down, optionally only the first time, and lets other code
 * fire it or activate an object directly.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnyKeyEvent : MonoBehaviour
{
    [SerializeField] UnityEvent onKeyPress;
    [SerializeField] bool executeOnlyOnce;
    bool hasExecuted;

    [SerializeField] GameObject objectToActivate;

    // Update is called once per frame
    void Update()
    {
        // Only the key path sets and checks hasExecuted, so calls to Invoke never use up the
        // single allowed firing.
        if (Input.anyKeyDown && !executeOnlyOnce ||
            Input.anyKeyDown && executeOnlyOnce && !hasExecuted)
        {
            hasExecuted = true;
            onKeyPress.Invoke();
        }
    }

    public void Invoke()
    {
        onKeyPress.Invoke();
    }

    public void Activate()
    {
        objectToActivate.SetActive(true);
    }
}
