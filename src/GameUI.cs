/*
 * Shows the running score and a pulsing shake prompt during play, and keeps a list of game objects
 * that other scripts register and remove. Awake publishes this component as the static Instance
 * and picks the prompt language. A Back button click and the Escape key take the same exit path:
 * stop all sounds, play the back clip, load the Start scene and notify the ad controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class GameUI : MonoBehaviour
{

    public static GameUI Instance;

    /// <summary>
    /// Duplicates are allowed; removal takes out only the first match.
    /// </summary>
    private List<GameObject> GOList = new List<GameObject>();

    private bool isSwipe;

    public Text scorestextInGame;
    public Text shakeText;
    public Button Back;

    public List<GameObject> ReturnList
    {
        get
        {
            return GOList;
        }
    }

    public void SetSteck(GameObject obj)
    {
        GOList.Add(obj);
    }

    public void DestroyStack(GameObject obj)
    {
        GOList.Remove(obj);
        // The object is deactivated even when it was not in the list.
        obj.SetActive(false);
    }

    void Awake()
    {
        Instance = this;
        shakeText.text = Application.systemLanguage==SystemLanguage.Russian? "Потряси!" : "Shake!";
    }
    // Use this for initialization
    void Start ()
    {
        Back.onClick.AddListener(() =>
        {
            SoundController.Instance.AllStop();
            SoundController.Instance.Play("back");
            SceneManager.LoadScene("Start");
            AdmobController.Instance.SceneLoading();
        }
        );
    }

    // Update is called once per frame
    void Update()
    {
        scorestextInGame.text = GlobalStatsLib.GlobalStats.Scores.ToString();
        if (shakeText.gameObject.activeSelf)
        {
            // Alpha runs from 0.2 to 1.0 and back. At t = 1.0, PingPong gives 0.6, so alpha is
            // 0.8.
            shakeText.color = new Color(1, 1, 1, Mathf.PingPong(Time.time, 0.8f) + 0.2f);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SoundController.Instance.AllStop();
            SoundController.Instance.Play("back");
            SceneManager.LoadScene("Start");
            AdmobController.Instance.SceneLoading();
        }
    }
}
