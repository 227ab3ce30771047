/*
 * Runs the player's death and respawn. Die waits the given delay, raises the static OnDeath event
 * and the Inspector death event, then stops the body. InvokeReset raises OnReset for listeners
 * such as the OnPlayerDeath handlers, then fires the respawn event. The colliders and body are
 * stored in static fields that each Awake overwrites, while Instance keeps the first PlayerDeath
 * to wake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class PlayerDeath : MonoBehaviour
{
    public static PlayerDeath Instance;

    public delegate void Death();
    public static event Death OnReset, OnDeath;
    [SerializeField]
    UnityEvent OnDieUnityEvent, OnRespawnUnityEvent;
    static Collider2D[] _colls;
    static Rigidbody2D _rigidB;

    void Awake()
    {
        _colls = GetComponentsInChildren<Collider2D>();
        _rigidB = GetComponent<Rigidbody2D>();

        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void Die(float delay)
    {
        StartCoroutine(DieCo(delay));
    }

    public void InvokeDeathUnityEvent()
    {
        OnDieUnityEvent.Invoke();
    }

    public void InvokeReset()
    {
        if (OnReset != null)
        {
            OnReset();
        }

        OnRespawnUnityEvent.Invoke();
    }

    public static void ResetColliders()
    {
        // Puts every stored collider back on the "Player" layer; it needs an Awake to have filled
        // _colls first.
        foreach (Collider2D coll2D in _colls)
        {
            coll2D.gameObject.layer = LayerMask.NameToLayer("Player");
        }
    }

    IEnumerator DieCo(float delay)
    {
        yield return new WaitForSeconds(delay);

        // The null check skips raising the event when nothing is subscribed.
        if (OnDeath != null)
        {
            OnDeath();
        }
        OnDieUnityEvent.Invoke();
        // Velocity is set to zero after the handlers run, so any velocity they set is lost.
        _rigidB.velocity = Vector2.zero;
    }
}
