/*
 * Static wrappers that keep the high score, music unlock and sign-in choice in PlayerPrefs,
 * storing flags as 1 or 0; WriteAll flushes them to storage.
 */
using UnityEngine;

public class SettingsMan
{
    private const string HiScorePref = "HiScore";
    private const string MusicPref = "Music";
    private const string GoogleSignIn = "GoogleSign";

    public static void SaveHiScore(float hiScore)
    {
        PlayerPrefs.SetFloat(HiScorePref, hiScore);
    }

    public static void SaveMusicUnlocked(bool unlocked)
    {
        PlayerPrefs.SetInt(MusicPref, unlocked ? 1 : 0);
    }

    public static void SaveGoogleSignIn(bool accepted)
    {
        PlayerPrefs.SetInt(GoogleSignIn, accepted ? 1 : 0);
    }

    public static float GetHiScore()
    {
        return PlayerPrefs.GetFloat(HiScorePref, 0);
    }

    public static bool GetMusicUnlocked()
    {
        return PlayerPrefs.GetInt(MusicPref, 0) == 1;
    }

    public static bool GetGoogleSignIn()
    {
        // Defaults to 1, so sign-in counts as accepted until false is saved, while music defaults
        // to locked.
        return PlayerPrefs.GetInt(GoogleSignIn, 1) == 1;
    }

    public static void WriteAll()
    {
        PlayerPrefs.Save();
    }

    public static void DeleteAll()
    {
        // Clears every PlayerPrefs key, not only these three.
        PlayerPrefs.DeleteAll();
    }
}
