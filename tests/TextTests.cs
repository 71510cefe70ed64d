/*
 * Checks text lookup by language, stored settings and prices, and the static helpers of SFun,
 * MyUtils and the collection and sound extensions. The language follows
 * CultureInfo.CurrentUICulture, which Application.systemLanguage maps to Russian, Ukrainian or
 * English, and values are kept through PlayerPrefs under the temporary HOME set by the base class.
 * Most tests call helpers directly on hand-made objects; only the Russian popup check, with the
 * lock price, and the screen-awake check load scenes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GlobalStatsLib;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TextTests : GameTest
{
    [Theory]
    [InlineData("ru-RU", "Поделиться")]
    [InlineData("uk-UA", "Поделиться")]
    [InlineData("en-US", "Share")]
    public void LocalizationFollowsTheSystemLanguage(string culture, string share)
    {
        // Ukrainian gets the same text as Russian, while English gives Share.
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Assert.Equal(share, Localization.inst.GetString("share"));
    }

    [Fact]
    public void LanguageControllerIsRussianOrEnglishAndUnknownKeysFallBack()
    {
        Assert.Equal("Yes", LanguageController.GetString("yes"));
        // An unknown key comes back from LanguageController as the key itself, but from
        // Localization as parse error.
        Assert.Equal("missing", LanguageController.GetString("missing"));
        Assert.Equal("parse error", Localization.inst.GetString("missing"));
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        Assert.Equal("Да", LanguageController.GetString("yes"));
        // systemLangShort gives the two-letter code of the current culture.
        Assert.Equal("ru", SFun.systemLangShort());
    }

    [Fact]
    public void PopupQuestionIsRussianInRussianAndLocksShowTheirPrice()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        Load("Start");
        Load("Select");
        // The lock on Drink_01 shows a price of 50, and clicking it opens a Russian question.
        Assert.Equal("50", Named("Price").GetComponent<Text>().text);
        Play("click Drink_01", "run 0.1");
        Assert.Equal("Открыть новый элемент за просмотр рекламы?", Named("Question").GetComponent<Text>().text);
    }

    [Fact]
    public void PointsPricesAndSettingsAreKept()
    {
        GlobalStats.Scores = 12;
        // Scores is kept as a string pref, so 12 is stored as "12" and read back as the number 12.
        Assert.Equal("12", PlayerPrefs.GetString("Scores"));
        Assert.Equal(12, GlobalStats.Scores);
        // One price for each coastType value in declaration order, the last being 0.
        Assert.Equal(new double[] { 50, 20, 25, 30, 20, 25, 30, 0 }, Enum.GetValues<coastType>().Select(GlobalStats.GetPrceForType));
        // Sound and vibration are on by default; switching vibration off stores the int 0, and it
        // is switched back on afterwards.
        Assert.True(Preferences.SoundEnabled && Preferences.VibrationEnabled);
        Preferences.VibrationEnabled = false;
        Assert.Equal(0, PlayerPrefs.GetInt("VibrationEnabled"));
        Assert.False(Preferences.VibrationEnabled);
        Preferences.VibrationEnabled = true;
        // LoadBool of a missing key gives false and also creates the key, as HasKey then shows.
        Assert.False(MyUtils.LoadBool("flag"));
        Assert.True(PlayerPrefs.HasKey("flag"));
        MyUtils.SaveBool("flag", true);
        Assert.True(MyUtils.LoadBool("flag"));
    }

    [Fact]
    public void GamedateKeepsIntsAndTheScreenAwake()
    {
        // Set back first, so the check shows that loading Start switches to NeverSleep.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Load("Start");
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        // level reads 2 with nothing stored, then 5 after SetInt.
        Assert.Equal(2, Gamedate.inst.getInt("level"));
        Gamedate.inst.SetInt("level", 5);
        Assert.Equal(5, Gamedate.inst.getInt("level"));
    }

    [Fact]
    public void HierarchyHelpers()
    {
        var root = new GameObject("Root", typeof(RectTransform));
        var a = new GameObject("A", typeof(RectTransform));
        var b = new GameObject("B");
        var deep = new GameObject("Deep");
        (a.transform.parent, b.transform.parent, deep.transform.parent) = (root.transform, root.transform, a.transform);
        // Root holds A and B, A holds Deep, and Deep is deactivated, so the search must also find
        // inactive objects.
        deep.SetActive(false);
        Assert.Same(deep, SFun.getChildGameObject(root, "Deep"));
        // getChildGameObject also matches the object it starts from.
        Assert.Same(root, SFun.getChildGameObject(root, "Root"));
        // From Deep with 1, the result is Root, two steps up.
        Assert.Same(root, SFun.getParentGameObject(deep, 1));
        Assert.Same(a, root.Child("A"));
        // Child returns A but null for Deep.
        Assert.Null(root.Child("Deep"));
        // Moving A to index 1 swaps it with B.
        SFun.moveInHierarchy(1, a);
        Assert.Equal((1, 0), (a.transform.GetSiblingIndex(), b.transform.GetSiblingIndex()));
        // Both anchor spans are half, so one span on the 1080 by 1920 screen gives 540 by 960, and
        // both together give 270 by 480.
        var (outer, inner) = ((RectTransform)root.transform, (RectTransform)a.transform);
        (outer.anchorMin, outer.anchorMax) = (new Vector2(0, 0), new Vector2(0.5f, 0.5f));
        (inner.anchorMin, inner.anchorMax) = (new Vector2(0.25f, 0.25f), new Vector2(0.75f, 0.75f));
        Assert.Equal((540f, 960f), (SFun.getSizeGameObject(a).x, SFun.getSizeGameObject(a).y));
        Assert.Equal((270f, 480f), (SFun.getSizeGameObjectChild(root, a).x, SFun.getSizeGameObjectChild(root, a).y));
    }

    [Fact]
    public void TextureAndColourHelpers()
    {
        var texture = new Texture2D(4, 2);
        // Red values 0/8 to 7/8 are laid out row by row, four to a row, so the second row holds
        // 4/8 to 7/8.
        texture.SetPixels(Enumerable.Range(0, 8).Select(i => new Color(i / 8f, 0, 0)).ToArray());
        // A sprite covering the whole texture gives that same texture back.
        Assert.Same(texture, SFun.textureFromSprite(Sprite.Create(texture, new Rect(0, 0, 4, 2), default)));
        // A 2 by 2 rect from x 1 copies columns 1 and 2 of both rows, reds of 1, 2, 5 and 6
        // eighths.
        var copy = SFun.textureFromSprite(Sprite.Create(texture, new Rect(1, 0, 2, 2), default));
        Assert.Equal(new[] { 1, 2, 5, 6 }.Select(i => i / 8f), copy.GetPixels().Select(c => c.r));
        // ColorToHex gives RGB without alpha, while HexToColor reads eight digits with alpha, 80
        // being 128.
        Assert.Equal("FF8000", SFun.ColorToHex(new Color32(255, 128, 0, 255)));
        Color32 half = SFun.HexToColor("FF800080");
        Assert.Equal((255, 128, 0, 128), (half.r, half.g, half.b, half.a));
        // ".png" is appended to the path, and the file must begin with the four PNG signature
        // bytes.
        SFun.SaveTextureToFile(texture, Path.Combine(Home, "shot"));
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, File.ReadAllBytes(Path.Combine(Home, "shot.png")).Take(4));
        var image = new GameObject("Image", typeof(RectTransform)).AddComponent<Image>();
        // ToGray and ToColor with 0 set their colour at once, while ToWhite with 0.5 takes gray's
        // red of 0.5 halfway to white, 0.75.
        image.ToGray(0);
        Assert.Equal(0.5f, image.color.r);
        image.ToWhite(0.5f);
        Assert.Equal(0.75f, image.color.r);
        image.ToColor(new Color(0, 0, 0), 0);
        Assert.Equal(0f, image.color.r);
    }

    [Fact]
    public void TerrainLayerMovesAndFills()
    {
        // UpdateTerrainTexture from layer 0 to 1 must move 0.7 at cell 0,0 into layer 1, replacing
        // 0.4, and 0.2 at cell 1,1 likewise, leaving layer 0 at zero.
        var terrain = new TerrainData { alphamapResolution = 2, alphamapLayers = 3 };
        var map = new float[2, 2, 3];
        (map[0, 0, 0], map[0, 0, 1], map[1, 1, 0]) = (0.7f, 0.4f, 0.2f);
        terrain.SetAlphamaps(0, 0, map);
        SFun.UpdateTerrainTexture(terrain, 0, 1);
        var moved = terrain.GetAlphamaps(0, 0, 2, 2);
        Assert.Equal((0f, 0.7f, 0f, 0.2f), (moved[0, 0, 0], moved[0, 0, 1], moved[1, 1, 0], moved[1, 1, 1]));
        // LoadTerrain with 2 gives, at cell 1,0, layer 2 a weight of 1 and the other layers 0.
        SFun.LoadTerrain(terrain, 2);
        var filled = terrain.GetAlphamaps(0, 0, 2, 2);
        Assert.Equal(new[] { 0f, 0f, 1f }, Enumerable.Range(0, 3).Select(l => filled[1, 0, l]));
    }

    [Fact]
    public void CollectionAndSoundLookups()
    {
        // An empty list gives null.
        Assert.Null(new List<string>().RandomElement());
        Assert.Contains(new[] { 1, 2, 3 }.RandomElement(), new[] { 1, 2, 3 });
        var go = new GameObject("Sounds");
        // Sources 0 and 1 get clips a and b, source 2 none, and only source 0 is played.
        var sources = new List<AudioSource> { go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>() };
        (sources[0].clip, sources[1].clip) = (AudioClip.Create("a", 44100, 1, 44100, false), AudioClip.Create("b", 44100, 1, 44100, false));
        sources[0].Play();
        // Lookup is by clip name and gives null when no name matches; GetEmptySrc returns the
        // source with no clip, and GetNotPlaying returns sources[1] here and null on an empty
        // list.
        Assert.Same(sources[1], sources.GetElementAtName("b"));
        Assert.Null(sources.GetElementAtName("c"));
        Assert.Same(sources[2], sources.GetEmptySrc());
        Assert.Same(sources[1], sources.GetNotPlaying());
        Assert.Null(new List<AudioSource>().GetNotPlaying());
    }
}
