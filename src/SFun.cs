/*
 * Static helpers for hierarchy lookups, sprite-to-texture copying, hex colour conversion, an
 * internet check, anchor-based UI sizes, a language code, PNG saving and terrain splatmap edits.
 * None of them share state, so they can be called in any order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Globalization;

public class SFun {
    public static GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        // Passing true includes inactive objects, and the result includes fromGameObject itself,
        // so its own name can match. Otherwise the first match in hierarchy order is returned, or
        // null when there is none.
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in ts)
        {
            if (t.gameObject.name == withName) return t.gameObject;
        }
        return null;
    }
    public static GameObject getParentGameObject(GameObject fromGameObject, int count)
    {
        Transform parent = fromGameObject.transform.parent;
        // A count of 0 returns the direct parent and a count of 2 returns the great-grandparent;
        // climbing past the root makes parent null, and the next access throws.
        for (int i = 0; i < count; i++)
        {
            parent = parent.parent;
        }
        return parent.gameObject;

    }
    public static Texture2D textureFromSprite(Sprite sprite)
    {
        // Only widths are compared: a sprite as wide as its texture returns that shared texture
        // itself, not a copy.
        if (sprite.rect.width != sprite.texture.width)
        {
            Texture2D newTexture = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
            Color[] newColors = sprite.texture.GetPixels((int)sprite.textureRect.x,
                                                          (int)sprite.textureRect.y,
                                                          (int)sprite.textureRect.width,
                                                          (int)sprite.textureRect.height);
            newTexture.SetPixels(newColors);
            // Apply uploads the copied pixels; without it, the new texture would not show them.
            newTexture.Apply();
            return newTexture;
        }
        else
            return sprite.texture;
    }
    public static string ColorToHex(Color32 color)
    {
        // Alpha is dropped: Color32(255, 128, 0, a) gives "FF8000".
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }
    public static Color HexToColor(string hex)
    {
        // Needs an RRGGBBAA string of at least eight characters; a six-character string from
        // ColorToHex makes Substring(6, 2) throw.
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        byte a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
        return new Color32(r, g, b, a);
    }
    public static IEnumerator checkInternetConnection(Action<bool> action)
    {
        // Must be run with StartCoroutine. The callback gets false when the request reports any
        // error and true otherwise.
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }
    public static void moveInHierarchy(int delta, GameObject go)
    {
        int idx = go.transform.GetSiblingIndex();
        // A negative delta moves the object earlier among its siblings, so index 3 with a delta of
        // -1 becomes 2.
        go.transform.SetSiblingIndex(idx + delta);
    }
    public static Vector2 getSizeGameObject(GameObject go)
    {
        // Size comes only from the anchor span times the screen size, ignoring sizeDelta and
        // parents: anchors 0.25 to 0.75 on a 1080-pixel-wide screen give 540.
        float x = Screen.width * (go.GetComponent<RectTransform>().anchorMax.x - go.GetComponent<RectTransform>().anchorMin.x);
        float y = Screen.height * (go.GetComponent<RectTransform>().anchorMax.y - go.GetComponent<RectTransform>().anchorMin.y);
        return new Vector2(x, y);
    }
    public static Vector2 getSizeGameObjectChild(GameObject goParent, GameObject goChild)
    {
        // Adds one parent level: a parent span of 0.5 and a child span of 0.5 on a 1000-pixel
        // screen give 250.
        float x = Screen.width * (goChild.GetComponent<RectTransform>().anchorMax.x - goChild.GetComponent<RectTransform>().anchorMin.x) * (goParent.GetComponent<RectTransform>().anchorMax.x - goParent.GetComponent<RectTransform>().anchorMin.x);
        float y = Screen.height * (goChild.GetComponent<RectTransform>().anchorMax.y - goChild.GetComponent<RectTransform>().anchorMin.y) * (goParent.GetComponent<RectTransform>().anchorMax.y - goParent.GetComponent<RectTransform>().anchorMin.y);
        return new Vector2(x, y);
    }
    public static string systemLangShort()
    {
        if (Application.systemLanguage.ToString().Equals("Russian")) return "ru";
        else return "en";
    }
    public static void SaveTextureToFile(Texture2D texture, string fileName)
    {
        byte[] bytes = texture.EncodeToPNG();
        // Off Android the name is resolved relative to the working directory; on Android it goes
        // under persistentDataPath. Both paths append .png.
        if (Application.platform != RuntimePlatform.Android)
        {
            File.WriteAllBytes(fileName + ".png", bytes);
        }
        else
        {
            Debug.Log("Android save file. path = " + Application.persistentDataPath + "/" + fileName + ".png");
            File.WriteAllBytes(Application.persistentDataPath + "/" + fileName + ".png", bytes);
        }
    }
    public static void UpdateTerrainTexture(TerrainData terrainData, int textureNumberFrom, int textureNumberTo)
    {//texture number = 0 1 2 3
        float[,,] splatmapData = terrainData.GetAlphamaps(0, 0, terrainData.alphamapWidth, terrainData.alphamapHeight);
        for (int i = 0; i < terrainData.alphamapWidth; i++)
        {
            for (int j = 0; j < terrainData.alphamapHeight; j++)
            {
                // The weight of the From layer is merged into the To layer by taking the larger
                // value, and From is then cleared: From 0.6 and To 0.3 become 0 and 0.6.
                splatmapData[i, j, textureNumberTo] = Mathf.Max(splatmapData[i, j, textureNumberFrom], splatmapData[i, j, textureNumberTo]);
                splatmapData[i, j, textureNumberFrom] = 0;
            }
        }
        terrainData.SetAlphamaps(0, 0, splatmapData);
    }

    public static void LoadTerrain(TerrainData terrain_data, int texture_level)
    {
        float[,,] splatmapData = terrain_data.GetAlphamaps(0, 0, terrain_data.alphamapWidth, terrain_data.alphamapHeight);

        for (int x = 0; x < terrain_data.alphamapWidth; x++)
        {
            for (int j = 0; j < terrain_data.alphamapHeight; j++)
            {
                for (int i = 0; i < terrain_data.alphamapLayers; i++)
                {
                    // Every point gets full weight on texture_level and zero on all other layers;
                    // an index outside the layer count leaves every layer at zero.
                    if (i == texture_level)
                    {
                        splatmapData[x, j, i] = 1f;
                    }
                    else
                    {
                        splatmapData[x, j, i] = 0f;
                    }
                }
            }
        }
        terrain_data.SetAlphamaps(0, 0, splatmapData);
    }
    
}
