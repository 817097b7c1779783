/*
 * Keeps the player's money as a decimal string in PlayerPrefs and writes it to disk on every
 * change. Add caps the total at MAX_NUM, and Use refuses to go below zero.
 */
using UnityEngine;

public class GameMoney : MonoBehaviour
{
    private static string saveKey = "gameMoneyString";

    private static decimal MAX_NUM = 99990000000000000000m;

    public static decimal Get()
    {
        return decimal.Parse(PlayerPrefs.GetString(saveKey, "0"));
    }

    public static void Set(decimal num)
    {
        PlayerPrefs.SetString(saveKey, num.ToString());
        PlayerPrefs.Save();
    }

    public static void Add(decimal addNum)
    {
        decimal currentNum = Get() + addNum;
        currentNum = System.Math.Min(currentNum, MAX_NUM);
        Set(currentNum);
    }

    public static bool Use(decimal useNum)
    {
        decimal currentNum = Get() - useNum;
        // A cost larger than the balance leaves the saved amount unchanged and returns false.
        // Spending exactly the balance leaves 0.
        if (currentNum < 0)
        {
            return false;
        }
        Set(currentNum);
        return true;
    }
}
