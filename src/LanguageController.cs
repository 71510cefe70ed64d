/*
 * Holds a small static table of UI strings, each with two language variants.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LanguageController {

	//0 - ru, 1 - en
	public static Trans[] translations = new Trans[] {
		new Trans("unity_failed", new string[] {
				"Не удалось загрузить видео. Проверьте соединение с интернетом",
				"Failed to load the video. Check internet connection"
		}),
		new Trans("share", new string[] {
				" ",
				" "
		}),
		new Trans("app_name", new string[] {
				" ",
				" "
		}),
		new Trans("video", new string[] {
				"Открыть новый элемент за просмотр рекламы?",
				"Open new element for viewing ads?"
		}),
		new Trans("yes", new string[] {
				"Да",
				"Yes"
		})
	};

	public class Trans {
		public string code;
		public string[] val;

		public Trans(string code, string[] val) {
			this.code = code;
			this.val = val;
		}
	}

    /// <summary>
    /// Returns the first variant when the system language is Russian and the second otherwise; an
    /// unknown code is returned unchanged.
    /// </summary>
    public static string GetString(string s)
    {
		for (int i = 0; i < translations.Length; ++i) {
			if (translations [i].code == s) {
				if (Application.systemLanguage == SystemLanguage.Russian) {
					return translations [i].val [0];
				} else {
					return translations [i].val [1];
				}
			}
		}
		return s;
	}


}
