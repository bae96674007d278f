// Replacement for the community PlayerPrefsX script: bools kept in PlayerPrefs as 1/0 ints.
using UnityEngine;

public class PlayerPrefsX
{
    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name) == 1;
    }

    public static bool GetBool(string name, bool defaultValue)
    {
        if (PlayerPrefs.HasKey(name))
            return GetBool(name);
        return defaultValue;
    }
}
