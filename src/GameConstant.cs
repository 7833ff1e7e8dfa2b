using UnityEngine;

/// <summary>
/// The player's saved state. Every value lives in PlayerPrefs, so it lasts between launches.
/// </summary>
public static class GameConstant
{
    // Intro reads this key directly: it is missing only before the first launch.
    public static int CurrentLevel { get { return PlayerPrefs.GetInt("CURRENT_LEVEL"); } set { PlayerPrefs.SetInt("CURRENT_LEVEL", value); } }
    public static int TotalCoins { get { return PlayerPrefs.GetInt("TOTAL_COINS"); } set { PlayerPrefs.SetInt("TOTAL_COINS", value); } }
    public static int TotalEarnedCoins { get { return PlayerPrefs.GetInt("TOTAL_EARNED_COINS"); } set { PlayerPrefs.SetInt("TOTAL_EARNED_COINS", value); } }
    public static int ShowVideoAdLevel { get { return PlayerPrefs.GetInt("SHOW_VIDEO_AD_LEVEL"); } set { PlayerPrefs.SetInt("SHOW_VIDEO_AD_LEVEL", value); } }
    public static int GameStartCount { get { return PlayerPrefs.GetInt("GAME_START_COUNT"); } set { PlayerPrefs.SetInt("GAME_START_COUNT", value); } }
    public static int IndexRevealedLetters { get { return PlayerPrefs.GetInt("INDEX_REVEALED_LETTERS"); } set { PlayerPrefs.SetInt("INDEX_REVEALED_LETTERS", value); } }
    public static int StrikeWithoutHint { get { return PlayerPrefs.GetInt("STRIKE_WITHOUT_HINT"); } set { PlayerPrefs.SetInt("STRIKE_WITHOUT_HINT", value); } }
    public static bool NoAdsActivated { get { return PlayerPrefs.GetInt("NO_ADS_ACTIVATED") == 1; } set { PlayerPrefs.SetInt("NO_ADS_ACTIVATED", value ? 1 : 0); } }
    public static bool IsSoundEnabled { get { return PlayerPrefs.GetInt("IS_SOUND_ENABLED") == 1; } set { PlayerPrefs.SetInt("IS_SOUND_ENABLED", value ? 1 : 0); } }
    public static string RevealedAplhabets { get { return PlayerPrefs.GetString("REVEALED_APLHABETS"); } set { PlayerPrefs.SetString("REVEALED_APLHABETS", value); } }
    public static string DeletedAplhabets { get { return PlayerPrefs.GetString("DELETED_APLHABETS"); } set { PlayerPrefs.SetString("DELETED_APLHABETS", value); } }

    /// <summary>
    /// A tile's letter, saved under the tile's name; empty when no layout is saved.
    /// </summary>
    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key + "_LETTER");
    }

    public static void SetString(string key, string text)
    {
        PlayerPrefs.SetString(key + "_LETTER", text);
    }

    /// <summary>
    /// A tile's place. The floats come back exactly, as Gameplay compares y values with ==.
    /// </summary>
    public static Vector3 GetPosition(string key)
    {
        return new Vector3(PlayerPrefs.GetFloat(key + "_X"), PlayerPrefs.GetFloat(key + "_Y"), PlayerPrefs.GetFloat(key + "_Z"));
    }

    public static void SetPosition(string key, Vector3 position)
    {
        PlayerPrefs.SetFloat(key + "_X", position.x);
        PlayerPrefs.SetFloat(key + "_Y", position.y);
        PlayerPrefs.SetFloat(key + "_Z", position.z);
    }

    public static void UsedInReveal(string key, bool used)
    {
        PlayerPrefs.SetInt(key + "_REVEALED", used ? 1 : 0);
    }

    public static void UsedInDelete(string key, bool used)
    {
        PlayerPrefs.SetInt(key + "_DELETED", used ? 1 : 0);
    }
}
