/*
 * Acts as a persistent audio hub. Start keeps the first instance and creates one AudioSource for
 * each non-null clip, adding it to src. It then applies the saved mute state. Play and Stop find a
 * source by its clip name. Mute is stored as the string "True" or "False" under mute_sound and is
 * applied to every source in src. Instance is assigned in Start, so it stays null until the first
 * controller's Start has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SoundController : MonoBehaviour
{
    public static SoundController Instance;

    public List<AudioSource> src;

    public List<AudioClip> clip;

    public bool isMute
    {
        get
        {
            // Reading the property also reapplies the mute state to every source. With no saved
            // key, it unmutes without saving anything.
            if (PlayerPrefs.HasKey("mute_sound") == false)
            {
                muteUpdate(false);
                return false;
            }
            else
            {
                muteUpdate(bool.Parse(PlayerPrefs.GetString("mute_sound")));
                // bool.Parse accepts only True or False, ignoring case. Any other stored text
                // throws FormatException.
                return bool.Parse(PlayerPrefs.GetString("mute_sound"));
            }
        }
        set
        {
            muteUpdate(value);
            PlayerPrefs.SetString("mute_sound", value.ToString());
        }
    }

    // Use this for initialization
    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            init();
        }
        else
            Destroy(gameObject);
    }

    void init()
    {

        // Null entries in the clip list are skipped.
        foreach (AudioClip cli in clip.Where(cli => cli != null))
        {
            AudioSource newSrc = gameObject.AddComponent<AudioSource>();
            newSrc.clip = cli;
            newSrc.playOnAwake = false;
            src.Add(newSrc);
        }

        // Reading isMute applies the saved mute state to the sources just created.
        bool mute_flag = isMute;
    }

    public void AllStop()
    {
        foreach (AudioSource item in src.Where(s => s.isPlaying))
        {
            item.Stop();
        }
    }

    void muteUpdate(bool isMute)
    {
        foreach (AudioSource item in src)
        {
            item.mute = isMute;
        }
    }

    public void Play(string name, bool isloop = false)
    {
        // Uses the first source whose clip name matches.
        var source = src.GetElementAtName(name);
        source.loop = isloop;
        source.Play();
    }

    public void Stop(string name)
    {
        var source = src.GetElementAtName(name);
        source.Stop();
    }
}
