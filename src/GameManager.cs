using UnityEngine;

/// <summary>
/// The player's data, kept in PlayerPrefs, and the coins picked up in this level.
/// </summary>
public static class GameManager
{
    // The skins a new player can win from chests.
    public const int FreeSkinCount = 3;

    private static int coinCount;

    public static int FreeSkins
    {
        get { return PlayerPrefs.GetInt("FreeSkins", FreeSkinCount); }
        set { PlayerPrefs.SetInt("FreeSkins", value); }
    }

    public static bool GetSound()
    {
        return PlayerPrefs.GetInt("Sound", 1) != 0;
    }

    public static void AddCoins(int count)
    {
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + count);
    }

    public static int GetCoinCount()
    {
        return coinCount;
    }

    public static void SetCoinCount(int count)
    {
        coinCount = count;
    }

    public static bool FindChestDataById(int id)
    {
        return PlayerPrefs.GetInt("Chest" + id) == 1;
    }

    public static void OpenChest(int id)
    {
        PlayerPrefs.SetInt("Chest" + id, 1);
    }

    // Every change is already in PlayerPrefs: this writes them to disk.
    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
