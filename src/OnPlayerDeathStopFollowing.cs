/*
 * Stops the FollowTagWithinRange on this object when the player dies and turns following back on
 * at a reset. It subscribes only while enabled.
 */
using UnityEngine;

public class OnPlayerDeathStopFollowing : MonoBehaviour
{
    FollowTagWithinRange follow;

    void OnEnable()
    {
        // The component is looked up on each enable, before subscribing, so the handlers are bound
        // to the component present at that time.
        follow = GetComponent<FollowTagWithinRange>();
        PlayerDeath.OnDeath += follow.StopFollowing;
        PlayerDeath.OnReset += follow.EnableFollowing;
    }

    void OnDisable()
    {
        PlayerDeath.OnDeath -= follow.StopFollowing;
        PlayerDeath.OnReset -= follow.EnableFollowing;
    }
}
