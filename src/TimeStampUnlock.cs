/*
 * Compares a parsed date-time string with local time, either to test whether it has passed or to
 * get the remaining span, clamped at zero.
 */
using System;
using UnityEngine;

public class TimeStampUnlock : MonoBehaviour
{
    public bool CheckIfTimeStampHasPassed(string unlockTimeStampString)
    {

        // An empty string means no timestamp was set, so it counts as not passed.
        if (unlockTimeStampString.Length == 0)
        {
            return false;
        }
        DateTime unlockTimeStamp = Convert.ToDateTime(unlockTimeStampString);

        if (DateTime.Now >= unlockTimeStamp)
        {
            return true;
        }

        return false;
    }

    public TimeSpan GetTimeSpanLeft(string unlockTimeStampString)
    {
        DateTime unlockTimeStamp = Convert.ToDateTime(unlockTimeStampString);

        return unlockTimeStamp - DateTime.Now > TimeSpan.Zero ? (unlockTimeStamp - DateTime.Now) : TimeSpan.Zero;
    }
}
