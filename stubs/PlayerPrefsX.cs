// Replacement for the PlayerPrefsX helper: bools and int arrays kept on top of PlayerPrefs.
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name) == 1;
    }

    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    /// <summary>A missing key reads as an empty array.</summary>
    public static int[] GetIntArray(string key)
    {
        string value = PlayerPrefs.GetString(key);
        return value == "" ? new int[0] : System.Array.ConvertAll(value.Split(','), int.Parse);
    }

    public static void SetIntArray(string key, int[] value)
    {
        PlayerPrefs.SetString(key, string.Join(",", value));
    }
}
