/*
 * On enable, replays the first N star events in order, where N is the star count saved under
 * levelName plus "Score".
 */
using UnityEngine;
using UnityEngine.Events;

public class RecoverStarScore : MonoBehaviour
{
	[SerializeField] string levelName;
	[SerializeField] UnityEvent[] starEvents;

	private void OnEnable()
	{
		int numStars = PlayerPrefs.GetInt(this.levelName + "Score", 0);
		for (int i = 0; i < numStars; i++)
		{
			starEvents[i].Invoke();
		}
	}
}
