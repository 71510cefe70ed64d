/*
 * Handles the item selection screen. Start hands the scene's popup to AdPopup.instance. A button
 * press turns the digits in the button's name into Game.itemIndex and loads the Game scene. Escape
 * closes an open popup first and otherwise returns to Start.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GlobalStatsLib;

public class Select : MonoBehaviour {

    public AdPopup adpopup;
    // Use this for initialization
    void Start ()
    {
        AdPopup.instance = adpopup;
    }

    public void SelectItem(Button button)
    {
        // Takes the first run of digits: "Item12" gives 12. A name with no digits yields an empty
        // match, and int.Parse throws FormatException.
        Game.itemIndex = int.Parse(Regex.Match(button.name, "[0-9]+").Value);
        SoundController.Instance.Play("click");
        SceneManager.LoadScene("Game");
        AdmobController.Instance.SceneLoading();
    }

    // Update is called once per frame
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (adpopup.gameObject.activeSelf)
            {
                adpopup.Cancel();
            }
            else
            {
                SoundController.Instance.Play("back");
                SceneManager.LoadScene("Start");
                AdmobController.Instance.SceneLoading();
            }
             
        }
	}
}
