/*
 * Checks the menus and their effects: the Start buttons, links and Escape, picking a drink on
 * Select, button tinting, the glass scene's Back button and texts, interstitials and the
 * click-sound player. Clicks and keys go through Play, and results are read from the active scene,
 * named objects, sound states and the captured console, where ad shows and opened addresses appear
 * as printed lines.
 */
using System.Globalization;
using System.Linq;
using GlobalStatsLib;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
    [Fact]
    public void PlayOpensTheDrinkPickerWithAnInterstitial()
    {
        Load("Start");
        // The click sound must play right after the click, while the scene only changes once 0.1
        // seconds have run.
        Play("click Play");
        Assert.True(Sound("click").isPlaying);
        Play("run 0.1");
        Assert.Equal("Select", Scene);
        Assert.Contains("Interstitial shows", Printed);
    }

    [Fact]
    public void MenuLinksAndEscapeQuit()
    {
        Load("Start");
        Play("click MoreGames", "click Policy");
        // Application.OpenURL prints OpenURL: followed by the address, so the links are checked as
        // console text.
        Assert.Contains("OpenURL: market://search?q=pub:MeltaniaGames", Printed);
        Assert.Contains("OpenURL: https://policy.example/privacy", Printed);
        Play("key Escape");
        // Escape on the Start menu must quit, which shows as Host.running turning false.
        Assert.False(Host.running);
    }

    [Fact]
    public void MenuLabelsAreRussianInRussian()
    {
        // The culture is set before Load so the labels are built in Russian.
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        Load("Start");
        Assert.Equal("Лицензия", Named("License").GetComponent<Text>().text);
        Assert.Equal("Политика конфиденциальности", Named("PolicyText").GetComponent<Text>().text);
    }

    [Fact]
    public void PickingADrinkOpensItsGlassAndEscapeGoesBack()
    {
        Load("Start");
        // Play, then a drink button; 0.2 seconds covers the wait before Game becomes active.
        Play("click Play", "run 0.1", "click Drink_00", "run 0.2");
        Assert.Equal("Game", Scene);
        Assert.Equal(0, Game.itemIndex);
        // The glass is an instance of the Drink_00 prefab, hence the (Clone) suffix.
        Assert.Equal("Drink_00(Clone)", Object.FindObjectOfType<Drink>().name);
        // Escape from the glass goes back to Start, not to Select.
        Play("key Escape", "run 0.1");
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void PointerDownAndUpTintTheButtonAndItsLock()
    {
        Load("Select");
        var button = Named("Drink_01").GetComponent<SelectItemButton>();
        var image = button.GetComponent<Image>();
        var lockImage = button.lockedImage.GetComponent<Image>();
        // Pressing tints both the button image and its lock to a red of 0.6, and releasing sets
        // both to 0.9, compared to three decimals.
        button.OnPointerDown(new PointerEventData());
        Assert.Equal(0.6f, image.color.r, 3);
        Assert.Equal(0.6f, lockImage.color.r, 3);
        button.OnPointerUp(new PointerEventData());
        Assert.Equal(0.9f, image.color.r, 3);
        Assert.Equal(0.9f, lockImage.color.r, 3);
        // With a 100 by 100 rect, a 2 by 1 sprite makes the image 200 by 100: the width follows
        // the sprite's 2:1 aspect at the kept height.
        image.rectTransform.sizeDelta = new Vector2(100, 100);
        button.sprite = button.sprite = Sprite.Create(new Texture2D(2, 1), new Rect(0, 0, 2, 1), default);
        Assert.Equal(new Vector2(200, 100), image.rectTransform.sizeDelta);
    }

    [Fact]
    public void LeavingTheGlassStopsTheSoundsAndShowsAnInterstitial()
    {
        EnterGame(0);
        // The idle music is started by hand so the Back click has something to stop.
        SoundController.Instance.Play("idle", true);
        Play("click Back");
        Assert.False(Sound("idle").isPlaying);
        Assert.True(Sound("back").isPlaying);
        Play("run 0.1");
        Assert.Equal("Start", Scene);
        Assert.Contains("Interstitial shows", Printed);
    }

    [Fact]
    public void ScoreAndShakeTexts()
    {
        // The score is set before entering so the Score text shows it once the scene loads.
        GlobalStats.Scores = 42;
        EnterGame(0);
        Assert.Equal("42", Named("Score").GetComponent<Text>().text);
        Assert.Equal("Shake!", GameUI.Instance.shakeText.text);
        // Reloading Game under ru-RU switches the shake prompt to its Russian text.
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        Load("Game");
        Assert.Equal("Потряси!", GameUI.Instance.shakeText.text);
    }

    [Fact]
    public void EachSceneLoadingShowsTheLoadedInterstitialAndLoadsTheNext()
    {
        Load("Start");
        // Split length minus one counts the printed lines, so loading Start prints none and each
        // SceneLoading call prints exactly one.
        AdmobController.Instance.SceneLoading();
        AdmobController.Instance.SceneLoading();
        Assert.Equal(2, Printed.Split("Interstitial shows").Length - 1);
    }

    [Fact]
    public void ClickSoundPlayerIsMadeOnceAndKept()
    {
        Load("Start");
        // Clicks in Start and again after Game loads must leave a single SoundPlayer, kept across
        // the change and still playing.
        SoundPlayer.PlayClick();
        Load("Game");
        SoundPlayer.PlayClick();
        var players = Object.FindObjectsOfType<SoundPlayer>();
        Assert.Single(players);
        Assert.True(players[0].audioSource.isPlaying);
    }
}
