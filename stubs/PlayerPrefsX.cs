// Replaces the PlayerPrefsX array helper: a small replacement written from the game's calls; an array is kept as one comma-separated string under its key.
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
    public static int[] GetIntArray(string key)
    {
        if (!PlayerPrefs.HasKey(key)) return new int[0];
        string s = PlayerPrefs.GetString(key);
        if (string.IsNullOrEmpty(s)) return new int[0];
        string[] parts = s.Split(',');
        int[] values = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
            values[i] = int.Parse(parts[i], CultureInfo.InvariantCulture);
        return values;
    }

    public static void SetIntArray(string key, int[] values)
    {
        string[] parts = new string[values.Length];
        for (int i = 0; i < values.Length; i++)
            parts[i] = values[i].ToString(CultureInfo.InvariantCulture);
        PlayerPrefs.SetString(key, string.Join(",", parts));
    }

    public static void SetBoolArray(string key, bool[] values)
    {
        string[] parts = new string[values.Length];
        for (int i = 0; i < values.Length; i++)
            parts[i] = values[i] ? "1" : "0";
        PlayerPrefs.SetString(key, string.Join(",", parts));
    }
}
