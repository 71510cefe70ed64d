/*
 * Keeps the screen awake and wraps PlayerPrefs integer access.
 */
using UnityEngine;

public class Gamedate : MonoBehaviour
{
    public static Gamedate inst;

    void Awake()
    {
        inst = this;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void SetInt(string name, int value)
    {
        PlayerPrefs.SetInt(name, value);
    }

    public int getInt(string name)
    {
        if (PlayerPrefs.HasKey(name))
        {
            return PlayerPrefs.GetInt(name);
        }
        // A missing key returns 2, not 0.
        return 2;
    }
}
