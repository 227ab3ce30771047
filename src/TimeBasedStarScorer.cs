/*
 * Awards one to three stars from how long a round took. It subscribes to the round start and
 * finish events while enabled. During play it accumulates total time and the time with an enemy
 * collider inside the detection radius. On finish it reduces the total by a share of the enemy
 * time, compares the result with the star thresholds, and reveals the stars one event at a time
 * with a delay. The count is then saved under the scene name plus "Score".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class TimeBasedStarScorer: MonoBehaviour
{
    [Header("Star Events")]
    [SerializeField]
    private UnityEvent[] starAchievedEvents;

    [Tooltip("Need to meet or beat this time in seconds to get 3 stars")]
    [SerializeField]
    private float threeStarTime;

    [Tooltip("Need to meet or beat this time in seconds to get 2 stars, anything over will be given 1 star")]
    [SerializeField]
    private float twoStarTime = 5.0f;

    [Header("Time Near Enemies")]
    [SerializeField]
    private bool accountsForTimeNearEnemies = true;

    [Tooltip("How much of the time spent near enemies will be used to reduce total time")]
    [SerializeField]
    private float percentageReductionOfEnemies = 20.0f;

    [SerializeField]
    private float enemyDetectionRadius = 3;

    [SerializeField]
    private LayerMask enemyLayerMask;

    private float timer;

    private float timeNearEnemies;

    [SerializeField]
    private float delayBetweenEachStar = 0.3f;

    private void OnEnable()
    {
        RoundManager.OnRoundStart += ResetTimer;
        RoundManager.OnRoundFinish += CalculateScore;

        // Resumes from the per-scene timer value, which the elapsed-time display also writes,
        // until the next round start resets it.
        this.timer = PlayerPrefs.GetFloat(SceneManager.GetActiveScene().name + "Timer", 0);
    }

    private void OnDisable()
    {
        RoundManager.OnRoundStart -= ResetTimer;
        RoundManager.OnRoundFinish -= CalculateScore;
    }

    private void ResetTimer()
    {
        this.timer = 0;
        this.timeNearEnemies = 0;
    }

    private void Update()
    {
        if(RoundManager.InGame)
		{
            this.timer += Time.deltaTime;
            if (this.accountsForTimeNearEnemies)
            {
                Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, this.enemyDetectionRadius, this.enemyLayerMask);
                if (enemies.Length > 0)
                {
                    this.timeNearEnemies += Time.deltaTime;
                }
            }
        }
    }

    public void CalculateScore()
    {
        if (this.accountsForTimeNearEnemies)
        {
            // For example, a 10 s timer with 5 s near enemies at 20% becomes 10 - 0.2 × 5 = 9 s.
            this.timer -= (this.percentageReductionOfEnemies / 100) * this.timeNearEnemies;
        }

        // Thresholds are inclusive and checked from three stars down, so a time exactly equal to
        // threeStarTime earns three.
        if (this.timer <= this.threeStarTime)
        {
            StartCoroutine(ActivateStars(3));
        }
        else if (this.timer <= this.twoStarTime)
        {
            StartCoroutine(ActivateStars(2));
        }
        else
        {
            StartCoroutine(ActivateStars(1));
        }
    }

    public void GiveStars(int numberOfStars)
    {
        PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "Score", numberOfStars);
    }

    IEnumerator ActivateStars(int numberOfStars)
    {
        for (int i = 0; i < numberOfStars; i++)
        {
            this.starAchievedEvents[i].Invoke();
            yield return new WaitForSeconds(this.delayBetweenEachStar);
        }
        // The count is saved only after every star event and its delay have run.
        PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "Score", numberOfStars);
    }
}
