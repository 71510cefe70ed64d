/*
 * Two buttons switch between a fruit panel and a glass panel, and at most one panel shows at a
 * time. The status field records which panel is open. Pressing the button of the panel that is
 * already open closes both panels. Every press sets both button sprites to match the new state.
 */
using UnityEngine;
using UnityEngine.UI;

public class checker_popup : MonoBehaviour
{

    public GameObject fruit_noda;
    public GameObject glass_noda;
    public Sprite f_idle;
    public Sprite f_open;
    public Sprite g_idle;
    public Sprite g_open;
    public Button f_button;
    public Button g_butoon;

    /// <summary>
    /// Starts at all_close, so the first press of either button opens its panel.
    /// </summary>
    public popup_stat status = popup_stat.all_close;

    void Start()
    {

        f_button.onClick.AddListener(() =>
        {
            Openner(open_elemet.fruit);
        });
        g_butoon.onClick.AddListener(() =>
        {
            Openner(open_elemet.glass);
        });

    }

    void Openner(open_elemet element)
    {
        SoundController.Instance.Play("click");
        if (element == open_elemet.fruit && status != popup_stat.fruit_openned)
        {
            glass_noda.SetActive(false);
            fruit_noda.SetActive(true);

            f_button.GetComponent<Image>().sprite = f_open;
            g_butoon.GetComponent<Image>().sprite = g_idle;
            status = popup_stat.fruit_openned;
        }
        else if (element == open_elemet.glass && status != popup_stat.glass_openned)
        {
            fruit_noda.SetActive(false);
            glass_noda.SetActive(true);

            f_button.GetComponent<Image>().sprite = f_idle;
            g_butoon.GetComponent<Image>().sprite = g_open;
            status = popup_stat.glass_openned;
        }
        else
        {
            // Reached when the pressed button's panel is already open, e.g. fruit pressed while
            // status is fruit_openned, so the press toggles it shut.
            fruit_noda.SetActive(false);
            glass_noda.SetActive(false);

            f_button.GetComponent<Image>().sprite = f_idle;
            g_butoon.GetComponent<Image>().sprite = g_idle;
            status = popup_stat.all_close;
        }
    }
}
