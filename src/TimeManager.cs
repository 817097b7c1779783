/*
 * Stores local timestamps in PlayerPrefs as DateTime.ToBinary strings and reports the seconds
 * elapsed since a stored one.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class TimeManager : MonoBehaviour
{

    public static void updateLastSaveDate(string key)
    {
        DateTime now = System.DateTime.Now;
        PlayerPrefs.SetString(key, now.ToBinary().ToString());
    }

    public static double getPassedSecFromLastSaveDate(string key)
    {
        System.DateTime now = System.DateTime.Now;

        string last = _getLastSaveDateString(key);
        System.DateTime lastDate = System.DateTime.FromBinary(Convert.ToInt64(last));

        return (now - lastDate).TotalSeconds;
    }

    private static string _getLastSaveDateString(string key)
    {
        string last = PlayerPrefs.GetString(key);

        // A missing timestamp is written as now and read back, so the first query returns about 0
        // seconds. A timestamp saved 10 minutes earlier returns about 600.
        if (string.IsNullOrEmpty(last))
        {
            updateLastSaveDate(key);
            return _getLastSaveDateString(key);
        }
        return last;
    }
}
