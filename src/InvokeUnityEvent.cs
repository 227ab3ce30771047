using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A point that fires its Inspector event when asked, such as a path point on arrival.
/// </summary>
public class InvokeUnityEvent : MonoBehaviour
{
    [SerializeField] private UnityEvent unityEvent;

    public void InvokeEvent()
    {
        this.unityEvent.Invoke();
    }
}
