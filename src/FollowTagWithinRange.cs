/*
 * While following is on, each frame moves this object at most followSpeed units a second toward
 * the first collider tagged tagToFollow within range; StopFollowing and EnableFollowing switch
 * this off and on.
 */
using UnityEngine;

/// <summary>
/// Moves toward the first object with the given tag within range, while following is on.
/// </summary>
public class FollowTagWithinRange : MonoBehaviour
{
    [SerializeField] private string tagToFollow;
    [SerializeField] private float range = 5f;
    [SerializeField] private float followSpeed = 2f;
    private bool canFollow = true;

    public void StopFollowing()
    {
        this.canFollow = false;
    }

    public void EnableFollowing()
    {
        this.canFollow = true;
    }

    private void Update()
    {
        if (!this.canFollow)
        {
            return;
        }

        foreach (Collider2D nearby in Physics2D.OverlapCircleAll(transform.position, this.range))
        {
            if (nearby.CompareTag(this.tagToFollow))
            {
                transform.position = Vector2.MoveTowards(transform.position, nearby.transform.position, this.followSpeed * Time.deltaTime);
                // Returning here means only the first match, in the overlap's order, is followed.
                return;
            }
        }
    }
}
