using UnityEngine;

/// <summary>
/// A plain singleton like GameManager; each value is kept in PlayerPrefs under its own name.
/// </summary>
public class Preferences
{
    private static Preferences instance;
    public static Preferences Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Preferences();
            }
            return instance;
        }
    }

    public int Coins
    {
        get { return PlayerPrefs.GetInt("Coins"); }
        set { PlayerPrefs.SetInt("Coins", value); }
    }
    /// <summary>The highest unlocked level, 1-based.</summary>
    public int Level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
        set { PlayerPrefs.SetInt("Level", value); }
    }
    public int Score
    {
        get { return PlayerPrefs.GetInt("Score"); }
        set { PlayerPrefs.SetInt("Score", value); }
    }
    public int RemoveAds
    {
        get { return PlayerPrefs.GetInt("RemoveAds"); }
        set { PlayerPrefs.SetInt("RemoveAds", value); }
    }
}
