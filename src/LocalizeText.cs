/*
 * On Russian systems, replaces the Text component's content with text_ru.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeText : MonoBehaviour {
    public string text_ru;
    private void Awake()
    {
        if (Application.systemLanguage.ToString() == "Russian")
        {
            GetComponent<Text>().text = text_ru;
        }
    }
}
