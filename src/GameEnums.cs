/*
 * Holds the PlayerPrefs key strings the scripts share. The stored values differ from some field
 * names, so changing a value means data saved under the old key is no longer read.
 */
using UnityEngine;

public static class GameEnums
{
    public static string totalCoins = "totalCoins";
    public static string charactersBought = "vehicleBought";
    public static string skinsBought = "skinsBought";
	public static string ProfileName = "_ProfileName";
    public static string challangesCompleted = "challangesDone";
    public static string InputFiledCount = "InputFiledCount";
    public static string helpShowed = "helpShowed";
    public static string levelsKey = "levelsUnlocked";
    public static string bestScore = "_bestScore";
}
