/*
 * Keeps a player name and three decision counters in PlayerPrefs. After every increment it
 * recomputes which counter is highest and stores that choice's name under a separate key, which
 * GetMostUsed reads. The counters are keyed by the enum value names, so they persist across
 * sessions and scenes.
 */
using UnityEngine;

public class DecisionChoiceSaver : MonoBehaviour
{
    /// <summary>
    /// Each value's ToString name serves as the PlayerPrefs key for its counter and as the stored
    /// most-used value.
    /// </summary>
    private enum DecisionType
    {
        Good,
        Neutral,
        Bad
    }
    string decisionOutcomeString = "DecisionOutcome";
    string nameString = "Name";

    public void SetName(string newName)
	{
        PlayerPrefs.SetString(this.nameString, newName);
    }

    public string GetName()
    {
        return PlayerPrefs.GetString(this.nameString, string.Empty);
    }

    public void IncrementGood()
    {
        // The current count is read with a default of 0, so the first increment stores 1.
        PlayerPrefs.SetInt(DecisionType.Good.ToString(), PlayerPrefs.GetInt(DecisionType.Good.ToString(), 0) + 1);
        print("Good Points: " + PlayerPrefs.GetInt(DecisionType.Good.ToString(), 0));
        UpdateMostUsed();
    }

    public void IncrementBad()
    {
        PlayerPrefs.SetInt(DecisionType.Bad.ToString(), PlayerPrefs.GetInt(DecisionType.Bad.ToString(), 0) + 1);
        print("Bad Points: " + PlayerPrefs.GetInt(DecisionType.Bad.ToString(), 0));
        UpdateMostUsed();
    }

    public void IncrementNeutral()
	{
        PlayerPrefs.SetInt(DecisionType.Neutral.ToString(), PlayerPrefs.GetInt(DecisionType.Neutral.ToString(), 0) + 1);
        print("Neutral Points: " + PlayerPrefs.GetInt(DecisionType.Neutral.ToString(), 0));
        UpdateMostUsed();
    }

    public void UpdateMostUsed()
	{
        // Good is taken as highest first and is replaced only by a strictly greater count, so ties
        // favour Good, then Neutral over Bad: Good 2, Neutral 2, Bad 2 stores Good; Good 1,
        // Neutral 3, Bad 3 stores Neutral.
        DecisionType type = DecisionType.Good;
        int currentHighestNum = PlayerPrefs.GetInt(type.ToString(), 0);
        PlayerPrefs.SetString(decisionOutcomeString,DecisionType.Good.ToString());
        type = DecisionType.Neutral;
        if (PlayerPrefs.GetInt(type.ToString(), 0) > currentHighestNum)
		{
            currentHighestNum = PlayerPrefs.GetInt(type.ToString(), 0);
            PlayerPrefs.SetString(decisionOutcomeString, DecisionType.Neutral.ToString());
        }
        type = DecisionType.Bad;
        if (PlayerPrefs.GetInt(type.ToString(), 0) > currentHighestNum)
        {
            currentHighestNum = PlayerPrefs.GetInt(type.ToString(), 0);
            PlayerPrefs.SetString(decisionOutcomeString, DecisionType.Bad.ToString());
        }
    }

    public string GetMostUsed()
	{
        return PlayerPrefs.GetString(decisionOutcomeString, string.Empty);
	}
}
