/*
 * A lazily created singleton that caches the sound and vibration flags from PlayerPrefs. Both
 * default to enabled when no key exists. The static setters update the cache and write 1 or 0
 * back.
 */
using UnityEngine;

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

    public static bool SoundEnabled
    {
        get
        {
            return Instance.soundEnabled;
        }
        set
        {
            Instance.soundEnabled = value;
            PlayerPrefs.SetInt("SoundEnabled", Instance.soundEnabled?1:0);
        }
    }

    public static bool VibrationEnabled
    {
        get
        {
            return Instance.vibrationEnabled;
        }
        set
        {
            Instance.vibrationEnabled = value;
            PlayerPrefs.SetInt("VibrationEnabled", Instance.vibrationEnabled ? 1 : 0);
        }
    }

    private bool soundEnabled;

    private bool vibrationEnabled;

    private Preferences()
    {
        // Any positive stored value counts as enabled. A missing key falls back to 1.
        soundEnabled = PlayerPrefs.GetInt("SoundEnabled", 1) > 0;
        vibrationEnabled = PlayerPrefs.GetInt("VibrationEnabled", 1) > 0;
    }
}
