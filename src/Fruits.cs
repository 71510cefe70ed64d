/*
 * A persistent pool of fruit objects taken from this object's children; the first instance keeps
 * the static list and destroys later copies.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using System.Collections.Generic;

public class Fruits : MonoBehaviour
{
    public static Fruits Instance;
    static List<GameObject> pool = new List<GameObject>();

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            foreach (Transform t in gameObject.transform)
            {
                pool.Add(t.gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Returns and activates the first inactive pooled object with this tag, or null when all are
    /// in use.
    /// </summary>
    public static GameObject Get(string tag)
    {
        foreach (GameObject item in pool)
        {
            if (item.tag == tag && !item.activeSelf)
            {
                item.SetActive(true);
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Deactivates every pooled object, returning all of them to the pool.
    /// </summary>
    public static void Reset()
    {
        foreach (GameObject item in pool)
            item.SetActive(false);
    }

}
