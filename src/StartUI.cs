using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;//добавить для работы с сценами
/// <summary>
/// Main menu wiring. Every handler is attached in Start, so the buttons do nothing until this
/// object has started.
/// </summary>
public class StartUI : MonoBehaviour
{
    public Button playButton;//обьект кнопки играть
    public Button moreGamesButton;//обьект кнопки другие игры
    public Button policyButton;
    public Text PoliceText;
    public Button LicensButton;

    void Start()//срабатывает при старте
    {
        playButton.onClick.AddListener(delegate
        {
            SoundController.Instance.Play("click");
           
            SceneManager.LoadScene("Select");
             // LoadScene finishes on the next frame, so this call still runs while the menu scene
             // is loaded.
             AdmobController.Instance.SceneLoading();
            

        });//подключить кнопку добавлением дейсвия по нажатию, SceneManager.LoadScene("Select") переходит из кнопки в сцену по её имени
        moreGamesButton.onClick.AddListener(delegate {
        SoundController.Instance.Play("click");
            Application.OpenURL("market://search?q=pub:MeltaniaGames");
        });

        policyButton.onClick.AddListener(delegate {
            SoundController.Instance.Play("click");
            Application.OpenURL("https://policy.example/privacy");
        });
        // This matches SystemLanguage.Russian. For any other language, the labels keep their
        // inspector text.
        if (Application.systemLanguage.ToString() == "Russian")
        {
            LicensButton.GetComponent<Text>().text = "Лицензия";
            PoliceText.text = "Политика конфиденциальности";
        }
    }
    // Update is called once per frame
    void Update ()//метод отвечает за закрытие игры на android при нажатии кнопки выход
    {
        // On Android the back button reports as Escape, so back quits from the menu.
        if (Input.GetKeyDown(KeyCode.Escape))//проверяем нажата ли кнопку выход
        {
                Application.Quit();//закрываем приложение
        }
    }
}
