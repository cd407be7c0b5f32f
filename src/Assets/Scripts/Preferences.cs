/*
 * Typed accessors over PlayerPrefs keys. Coins defaults to 0. The two visit flags are stored as 1
 * or 0 and read true only for 1. PlayerName stays null until set, rather than giving an empty
 * string.
 */
using UnityEngine;

public static class Preferences
{
    public static int Coins
    {
        get { return PlayerPrefs.GetInt("Coins", 0); }
        set { PlayerPrefs.SetInt("Coins", value); }
    }

    public static bool FirstVisit
    {
        get { return PlayerPrefs.GetInt("FirstVisit", 0) == 1; }
        set { PlayerPrefs.SetInt("FirstVisit", value ? 1 : 0); }
    }

    public static bool FBFirstVisit
    {
        get { return PlayerPrefs.GetInt("FBFirstVisit", 0) == 1; }
        set { PlayerPrefs.SetInt("FBFirstVisit", value ? 1 : 0); }
    }

    public static string PlayerName
    {
        get { return PlayerPrefs.HasKey("PlayerName") ? PlayerPrefs.GetString("PlayerName") : null; }
        set { PlayerPrefs.SetString("PlayerName", value); }
    }
}
