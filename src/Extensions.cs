/*
 * Returns the first direct child with the given name, or null; deeper descendants are not
 * searched.
 */
using UnityEngine;

public static class Extensions
{
    public static GameObject Child(this GameObject go, string child)
    {
        foreach (Transform t in go.transform)
        {
            if (t.name == child)
            {
                return t.gameObject;
            }
        }

        return null;
    }
}
