/*
 * The button toggles the looping idle sound, and each frame the icon follows muteBool.
 */
using UnityEngine;
using UnityEngine.UI;

public class soumdMuteButton : MonoBehaviour
{

    public Image img;
    public Sprite mute, notMute;

    /// <summary>
    /// Starts true, so the first press plays idle in a loop; until then the icon shows mute.
    /// </summary>
    private bool muteBool = true;


    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundController.Instance.Play("click");
            muteBool = !muteBool;
            if(muteBool) SoundController.Instance.Stop("idle");
            else SoundController.Instance.Play("idle", true);
        });
    }

    void Update()
    {
        img.sprite = muteBool ? mute : notMute;
    }


}
