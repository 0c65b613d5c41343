// Stand-in for the PlayerPrefsX plug-in: bool arrays kept through PlayerPrefs.
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize) =>
        PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key).Select(c => c == '1').ToArray() : Enumerable.Repeat(defaultValue, defaultSize).ToArray();

    public static void SetBoolArray(string key, bool[] boolArray) =>
        PlayerPrefs.SetString(key, string.Concat(boolArray.Select(b => b ? '1' : '0')));
}
