/*
 * Scores how closely the current touch tracks a target transform. While scoring is enabled, Update
 * keeps one coroutine running that waits timeIncrement seconds and measures the 2D distance from
 * the target to the touch position. Score then adds pointsPerIncrement to the possible total and a
 * distance-scaled share to the score. Update shows the running percentage every frame, and
 * GetFinalPercentage compares the final percentage with passingPercentage to fire the pass or fail
 * event, then the finished event. A separate slider shows progress as the current segment over
 * totalScoreSegmentNum.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ProximityBasedScorer : MonoBehaviour
{
    [Tooltip("Target point that will be used to measure distance from touch point")]
    [SerializeField]
    private Transform targetPoint;

    [Tooltip("Time increment used to check and score every x seconds")]
    [SerializeField]
    private float timeIncrement = 0.5f;

    [Tooltip("Max distance threshold to be awarded total points")]
    [SerializeField]
    private float maxDistanceForFullPoints = 0.5f;

    [Tooltip("Arbitrary amount of point possible per increment")]
    [SerializeField]
    private float pointsPerIncrement = 100;

    [SerializeField]
    private float passingPercentage;

    [SerializeField]
    private Text percentageText;

    [SerializeField]
    private int totalScoreSegmentNum = 2;
    private int currentSegmentNumber = 1;

    [SerializeField]
    private Slider progressSlider;

    private float currentScore;
    private float totalPointsPossible;

    private Coroutine scoreCo;
    private bool canScore;

    [SerializeField]
    private UnityEvent onPassUnityEvent;

    [SerializeField]
    private UnityEvent onFailUnityEvent;

    [SerializeField]
    private UnityEvent onFinishedUnityEvent;

    public void IncrementProgressSlider()
	{
        this.currentSegmentNumber++;
        // The float cast avoids integer division: segment 1 of 2 gives 0.5 rather than 0.
        this.progressSlider.value = (float)this.currentSegmentNumber / totalScoreSegmentNum;
    }

    public void SetSliderToValue(int num)
    {
        this.currentSegmentNumber = num;
        this.progressSlider.value = (float)this.currentSegmentNumber / totalScoreSegmentNum;
    }

    public void GetFinalPercentage()
    {
        // If no increment has been scored, this is 0/0, which is NaN in float arithmetic; the
        // comparison is then false and the fail event fires.
        float percentage = (this.currentScore / this.totalPointsPossible) * 100;
        print("Score PERCENTAGE: " + percentage);
        if (percentage >= this.passingPercentage)
        {
            this.onPassUnityEvent.Invoke();
        }
        else
        {
            this.onFailUnityEvent.Invoke();
        }

        this.onFinishedUnityEvent.Invoke();
    }

    public void SetTarget(Transform newTarget)
    {
        this.targetPoint = newTarget;
    }

    public void SetScoringActive(bool isActive)
    {
        this.canScore = isActive;
    }

    private void OnEnable()
    {
        // Score and total restart on every enable but the segment number does not, so the slider
        // resumes at its last segment.
        this.currentScore = 0;
        totalPointsPossible = 0;
        this.progressSlider.value = (float)this.currentSegmentNumber / totalScoreSegmentNum;
        if (this.scoreCo != null)
        {
            StopCoroutine(this.scoreCo);
            this.scoreCo = null;
        }
    }

    private void OnDisable()
    {
        if (this.scoreCo != null)
        {
            StopCoroutine(this.scoreCo);
            this.scoreCo = null;
        }
    }

    private void Update()
    {
        // The guard avoids dividing by a zero total before the first increment; 250 of 300 points
        // shows "83.3%".
        float tempPercentage = (this.totalPointsPossible > 0) && (this.currentScore > 0) ? (this.currentScore / this.totalPointsPossible) * 100 : 0;
        this.percentageText.text = tempPercentage > 0 ? tempPercentage.ToString("###.#") + "%" : "0%";
        if (this.canScore && this.scoreCo == null)
        {
            this.scoreCo = StartCoroutine(WaitAndScoreCo());
        }
    }

    IEnumerator WaitAndScoreCo()
    {
        yield return new WaitForSeconds(this.timeIncrement);

        float distance = ((Vector2)targetPoint.position - InputManager.CurrentTouchPositionWorldSpace).magnitude;
        Score(distance);
        // Clearing the handle lets the next Update start another round, so rounds come about every
        // timeIncrement seconds plus up to one frame. Turning scoring off stops new rounds, but a
        // round already waiting still scores.
        this.scoreCo = null;
    }

    private void Score(float distance)
    {
        totalPointsPossible += this.pointsPerIncrement;
        if (distance <= this.maxDistanceForFullPoints)
        {
            currentScore += this.pointsPerIncrement;
        }
        else
		{
            //How far off target and multiply by modifier (ex: off by .2 from 100 points at 1f = 80 points)
            float percentageOfDistance = (distance - this.maxDistanceForFullPoints) / this.maxDistanceForFullPoints;
            // Clamping prevents negative points: with maxDistanceForFullPoints 0.5, a distance of
            // 0.75 loses half (50 of 100 points), and any distance of 1.0 or more earns 0.
            if (percentageOfDistance > 1)
            {
                percentageOfDistance = 1;
            }
            float pointsLost = this.pointsPerIncrement * percentageOfDistance;
            float finalPoints = this.pointsPerIncrement - pointsLost;
            currentScore += finalPoints;
        }
    }
}
