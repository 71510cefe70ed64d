/*
 * Extension helpers for picking random elements, finding audio sources by clip or state, blending
 * Image colours, and storing bools in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class MyUtils
{
    /// <summary>
    /// Returns default(T) for an empty collection.
    /// </summary>
    public static T RandomElement<T>(this ICollection<T> list)
    {
        if (list.Count < 1)
            return default(T);
        // Random.Range with int arguments excludes the upper bound, so the index is 0 to Count-1.
        // ElementAt walks the collection when it is not an indexable list.
        return list.ElementAt(Random.Range(0, list.Count));
    }

    public static AudioSource GetElementAtName(this ICollection<AudioSource> list, string name)
    {
        if (list.Count < 1)
            return null;
        // Returns the first source whose clip name matches, or null if there is none.
        return list.FirstOrDefault(s => s.clip != null && s.clip.name == name);
    }

    public static AudioSource GetEmptySrc(this ICollection<AudioSource> list)
    {
        if (list.Count < 1)
            return null;
        return list.FirstOrDefault(s => s.clip == null);
    }

    public static AudioSource GetNotPlaying(this ICollection<AudioSource> list)
    {
        if (list.Count < 1)
            return null;
        return list.FirstOrDefault(s => !s.isPlaying);
    }
    
    public static void ToGray(this Image img, float time)
    {
        // A time of 0 gives pure gray and 1 keeps the current colour. At 0.5 the result is halfway
        // between them.
        img.color = Color.Lerp(Color.gray, img.color, time);
    }

    public static void ToWhite(this Image img, float time)
    {
        img.color = Color.Lerp(Color.white, img.color, time);
    }

    public static void ToColor(this Image img, Color color, float time)
    {
        img.color = Color.Lerp(color, img.color, time);
    }

    public static void SaveBool(string name, bool value)
    {
        // Stored as the int 1 or 0.
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    public static bool LoadBool(string name)
    {
        // A missing key is written as false, so it exists after the first read.
        if (PlayerPrefs.HasKey(name) == false)
        {
            SaveBool(name, false);
            return false;
        }
        // Any stored value other than 1 reads as false.
        return PlayerPrefs.GetInt(name) == 1;
    }
}
