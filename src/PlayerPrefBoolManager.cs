/*
 * Stores booleans in PlayerPrefs as 1 or 0, and on CheckPlayerPref fires the true or false event
 * from the stored value.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerPrefBoolManager : MonoBehaviour
{
    [SerializeField] private UnityEvent onBoolTrueWhenChecked;
    [SerializeField] private UnityEvent onBoolFalseWhenChecked;

    public void SetPlayerPrefToTrue(string prefName)
	{
        PlayerPrefs.SetInt(prefName, 1);
	}

    public void SetPlayerPrefToFalse(string prefName)
	{
        PlayerPrefs.SetInt(prefName, 0);
	}

    public void CheckPlayerPref(string prefName)
	{
		// A missing key reads as 0 and fires the false event; any other stored integer fires
		// neither.
		if (PlayerPrefs.GetInt(prefName) == 1)
        {
            this.onBoolTrueWhenChecked.Invoke();
        }
        else if (PlayerPrefs.GetInt(prefName) == 0)
		{
            this.onBoolFalseWhenChecked.Invoke();
		}
    }
}
