using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class MyUtils
{
    public static T RandomElement<T>(this ICollection<T> list)
    {
        if (list.Count < 1)
            return default(T);
        return list.ElementAt(Random.Range(0, list.Count));
    }

    public static AudioSource GetElementAtName(this ICollection<AudioSource> list, string name)
    {
        if (list.Count < 1)
            return null;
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
        var color = img.color;
        img.color = Color.Lerp(Color.gray, color, time);
    }

    public static void ToWhite(this Image img, float time)
    {
        var color = img.color;
        img.color = Color.Lerp(Color.white, color, time);
    }

    public static void ToColor(this Image img, Color color, float time)
    {
        var ncolor = img.color;
        img.color = Color.Lerp(color, ncolor, time);
    }

    public static void SaveBool(string name, bool value)
    {
        int writeVar = (value == true ? 1 : 0);
        PlayerPrefs.SetInt(name, writeVar);
    }

    public static bool LoadBool(string name)
    {
        if (PlayerPrefs.HasKey(name) == false)
        {
            SaveBool(name, false);
            return false;
        }
        int readVar = PlayerPrefs.GetInt(name);
        return (readVar == 1 ? true : false);
    }
}
