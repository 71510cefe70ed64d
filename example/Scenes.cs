// The scenes Start, Select and Game and the prefabs, built as the editor would wire them, with
// blank placeholder sprites and silent clips of a set length.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GlobalStatsLib;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builders for the scenes and prefabs, handed to Host. Register has to run before the first
/// SceneManager.LoadScene, because Host.Load looks the scene name up in its builder table, runs
/// that builder, and only afterwards sends Awake and OnEnable to the new active objects.
/// </summary>
public static class Scenes
{
    // More than popFruitHanddler.MaxFruitCount of each kind.
    const int PoolSize = 11;
    /// <summary>
    /// Fruit kinds per drink, in drink order: entry i feeds prefab Drink_{i:D2}, select button
    /// Drink_{i:D2} and Game.drinkFruits[i]. So Drink_00 gets Lemon and Mint, Drink_01 (the only
    /// soda) gets Lime and Ice, and Drink_02 gets Orange and Cherry.
    /// </summary>
    static readonly string[][] drinkFruits = { new[] { "Lemon", "Mint" }, new[] { "Lime", "Ice" }, new[] { "Orange", "Cherry" } };

    /// <summary>
    /// Order matters here. The Straw prefab has to be registered before the drinks, because Drink
    /// loads it through Resources.Load while building. The fruit prefabs have to exist before any
    /// Game scene build, which loads them the same way.
    /// </summary>
    public static void Register()
    {
        // Each fruit prefab is built as an inactive root object. AddResource then takes it out of
        // the host's object list, so a scene load, which destroys only listed root objects, leaves
        // it alone.
        foreach (var kind in drinkFruits.SelectMany(k => k)) Host.AddResource("Prefabs/Fruits/" + kind, Fruit(kind, null));
        Host.AddResource("Prefabs/Things/Straw", Sprite("Straw", null));
        // This registers Drink_00 to Drink_02, and only index 1 is built as a soda.
        for (int i = 0; i < drinkFruits.Length; i++) Host.AddResource($"Prefabs/Items/Drink_{i:D2}", Drink(i, i == 1));
        // A prefab whose SoundPlayer carries a 0.2 s click clip.
        var player = new GameObject("SoundPlayer");
        var source = player.AddComponent<AudioSource>();
        source.clip = Clip("click", 0.2f);
        player.AddComponent<SoundPlayer>().audioSource = source;
        Host.AddResource("SoundPlayer", player);
        Host.AddScene("Start", Start);
        Host.AddScene("Select", Select);
        Host.AddScene("Game", Game);
    }

    /// <summary>
    /// The Start scene holds a camera, a menu canvas with its buttons, the service objects, a pool
    /// of inactive fruits and the bubble background.
    /// </summary>
    static void Start()
    {
        MainCamera();
        var canvas = Canvas();
        var ui = New("StartUI", canvas).AddComponent<StartUI>();
        ui.playButton = Button("Play", canvas);
        ui.moreGamesButton = Button("MoreGames", canvas);
        ui.policyButton = Button("Policy", canvas);
        ui.PoliceText = Text("PolicyText", ui.policyButton.transform, "Privacy Policy");
        ui.LicensButton = Button("License", canvas);
        // The License button gets its label Text on its own object, while the policy label is a
        // separate child.
        ui.LicensButton.gameObject.AddComponent<Text>().text = "License";

        var sounds = New("SoundController").AddComponent<SoundController>();
        sounds.src = new List<AudioSource>();
        // Seven clips in this order. Clip turns each length into samples, so idle at 10 s holds
        // 441000 samples.
        sounds.clip = new List<AudioClip> { Clip("click", 0.2f), Clip("back", 0.3f), Clip("idle", 10), Clip("coins", 1),
            Clip("coktail_empty", 0.5f), Clip("coktail_splash", 0.5f), Clip("empty_ice", 0.5f) };
        New("AdmobController").AddComponent<AdmobController>();
        var ads = New("ShowUnityAd").AddComponent<ShowUnityAd>();
        Button("Coins", canvas).onClick.AddPersistentListener(ads.ShowAd);
        New("NativeFeatues").AddComponent<NativeFeatues>();
        New("Gamedate").AddComponent<Gamedate>();

        // A scene copy of the fruits: PoolSize inactive children per kind, 6 kinds times 11 = 66.
        // They are parented here rather than registered, so they belong to the Start scene and go
        // away with it.
        var pool = New("Fruits");
        pool.AddComponent<Fruits>();
        foreach (var kind in drinkFruits.SelectMany(k => k))
            for (int i = 0; i < PoolSize; i++) Fruit(kind, pool.transform);

        var bubbles = New("Bubbles", canvas).AddComponent<Bubbles>();
        bubbles.canvas = canvas.GetComponent<Canvas>();
        // The Bubbles object and all five of its children carry the tag Bubble.
        bubbles.tag = "Bubble";
        bubbles.interval = 500;
        (bubbles.colorMin, bubbles.colorMax, bubbles.alphaMin, bubbles.alphaMax) = (150, 255, 60, 160);
        (bubbles.sizeMin, bubbles.sizeMax, bubbles.durationMin, bubbles.durationMax) = (20, 200, 0.5f, 5);
        for (int i = 0; i < 5; i++)
        {
            var bubble = New("Bubble" + i, bubbles.transform, typeof(RectTransform), typeof(Image));
            bubble.tag = "Bubble";
        }
    }

    /// <summary>
    /// The Select scene holds an ad popup, then one button per drink wired to Select.SelectItem. It
    /// builds no camera.
    /// </summary>
    static void Select()
    {
        var canvas = Canvas();
        var select = New("Select", canvas).AddComponent<Select>();
        var popup = New("AdPopup", canvas, typeof(RectTransform), typeof(CanvasGroup), typeof(AndroidExtras));
        select.adpopup = popup.AddComponent<AdPopup>();
        var question = Text("Question", popup.transform, "Open new element for viewing ads?");
        question.gameObject.AddComponent<LocalizeText>().text_ru = "Открыть новый элемент за просмотр рекламы?";
        Button("Watch", popup.transform).onClick.AddPersistentListener(select.adpopup.ShowRewardedVideo);
        Button("Cancel", popup.transform).onClick.AddPersistentListener(select.adpopup.Cancel);
        // The popup is deactivated before the builder returns, so the wake pass that Host.Load
        // runs after the build skips the popup and its children.
        popup.SetActive(false);

        for (int i = 0; i < drinkFruits.Length; i++)
        {
            var button = Button($"Drink_{i:D2}", canvas);
            var item = button.gameObject.AddComponent<Item>();
            item._lock = Image("Lock", button.transform, Blank("lock"));
            Text("Price", item._lock.transform, "").gameObject.AddComponent<LockedCoastText>().ThisType = coastType.drink;
            // Every drink except Drink_00 starts behind its lock image.
            item._lock.gameObject.SetActive(i > 0);
            var look = button.gameObject.AddComponent<SelectItemButton>();
            look.tform = button.GetComponent<RectTransform>();
            look.button = button;
            look.lockedImage = item._lock.gameObject;
            // SelectItemButton's image field is private, hence Set.
            Set(look, "image", button.GetComponent<Image>());
            // button is declared inside the loop, so each lambda keeps its own button rather than
            // the last one made.
            button.onClick.AddPersistentListener(() => select.SelectItem(button));
        }
    }

    /// <summary>
    /// The Game scene gives Game one fruit prefab list per drink, read from the resources Register
    /// added, so Register must have run first. The canvas then gets the score and shake texts, the
    /// fruit and glass popups, the camera toggle and feed, the music toggle and the menu.
    /// </summary>
    static void Game()
    {
        MainCamera();
        var game = New("Game").AddComponent<Game>();
        // A background sprite of 1080 by 1920 instead of the 100 by 100 default.
        game.bgRenderer = Sprite("Background", null, 1080, 1920).GetComponent<SpriteRenderer>();
        game.drinkFruits = drinkFruits.Select(kinds => new Game.DrinkFruits
        {
            fruits = kinds.Select(k => Resources.Load<GameObject>("Prefabs/Fruits/" + k)).ToList()
        }).ToList();

        var canvas = Canvas();
        var ui = New("GameUI", canvas).AddComponent<GameUI>();
        ui.scorestextInGame = Text("Score", canvas, "0");
        ui.shakeText = Text("Shake", canvas, "");
        ui.Back = Button("Back", canvas);
        New("popFruitHanddler", canvas, typeof(RectTransform)).AddComponent<popFruitHanddler>().rect =
            canvas;

        var popups = New("checker_popup", canvas).AddComponent<checker_popup>();
        popups.f_button = Button("FruitButton", canvas);
        popups.g_butoon = Button("GlassButton", canvas);
        (popups.f_idle, popups.f_open, popups.g_idle, popups.g_open) = (Blank("fruit_idle"), Blank("fruit_open"), Blank("glass_idle"), Blank("glass_open"));
        // Both buttons start on their idle sprites, and both popups start hidden.
        popups.f_button.GetComponent<Image>().sprite = popups.f_idle;
        popups.g_butoon.GetComponent<Image>().sprite = popups.g_idle;
        popups.fruit_noda = Image("FruitPopup", canvas, Blank("fruit_popup")).gameObject;
        popups.glass_noda = Image("GlassPopup", canvas, Blank("glass_popup")).gameObject;
        popups.fruit_noda.SetActive(false);
        popups.glass_noda.SetActive(false);

        var camera = Button("CameraButton", canvas).gameObject.AddComponent<camstat>();
        camera.img = camera.GetComponent<Image>();
        (camera.On, camera.Off) = (Blank("camera_on"), Blank("camera_off"));
        (camera.CamMat, camera.NotCamMat) = (new Material { name = "CamMat" }, new Material { name = "NotCamMat" });
        // The feed carries the RawImage and AspectRatioFitter that Program's show command reads,
        // and it starts inactive.
        var feed = New("CameraFeed", canvas, typeof(RectTransform), typeof(RawImage), typeof(AspectRatioFitter));
        camera.rb = feed.AddComponent<rawBtn>();
        feed.SetActive(false);

        var music = Button("MusicButton", canvas).gameObject.AddComponent<soumdMuteButton>();
        music.img = music.GetComponent<Image>();
        (music.mute, music.notMute) = (Blank("music_off"), Blank("music_on"));
        var menu = Button("MenuButton", canvas).gameObject.AddComponent<popupOpenner>();
        menu.ObjPOPUP = Image("Menu", canvas, Blank("menu")).gameObject;
        // The menu popup starts hidden.
        menu.ObjPOPUP.SetActive(false);
    }

    /// <summary>
    /// Builds a drink prefab: a sprite root with its Drink component, four private corner points,
    /// two creation borders, a waterline, a camera, four clips, the straw and a DrinkLine child. A
    /// soda drink also gets a bubbles clip, soda line sprites and a ParticleSystem child. The
    /// others have no ParticleSystem, so Program's show prints no bubbles for them.
    /// </summary>
    static GameObject Drink(int index, bool soda)
    {
        var root = Sprite($"Drink_{index:D2}", null);
        var drink = root.AddComponent<Drink>();
        drink.drinkRenderer = root.GetComponent<SpriteRenderer>();
        // The corner fields are private, so Set fills them by name, each with a new child of the
        // root.
        foreach (var corner in new[] { "pointLeftBottom", "pointRightBottom", "pointRightTop", "pointLeftTop" })
            Set(drink, corner, New(corner, root.transform).transform);
        drink.LeftBordToCreate = New("LeftBordToCreate", root.transform).transform;
        // The borders sit at x -1.5 and 1.5, at heights 1 and 3.
        drink.LeftBordToCreate.localPosition = new Vector3(-1.5f, 1);
        drink.RightBordToCreate = New("RightBordToCreate", root.transform).transform;
        drink.RightBordToCreate.localPosition = new Vector3(1.5f, 3);
        drink.waterline = Sprite("Waterline", root.transform).transform;
        drink.cam = New("DrinkCamera", root.transform).AddComponent<Camera>();
        // The camera sits 10 units behind the root along z.
        drink.cam.transform.localPosition = new Vector3(0, 0, -10);
        (drink.inSound, drink.outSound, drink.shakeSound, drink.thingsSound) = (Clip("in", 1), Clip("out", 1), Clip("shake", 0.5f), Clip("things", 0.3f));
        drink.things = new[] { new Drink.Things { prefab = Resources.Load<GameObject>("Prefabs/Things/Straw") } };

        var line = Sprite("DrinkLine", root.transform).AddComponent<DrinkLineHandl>();
        line.spRender = line.GetComponent<SpriteRenderer>();
        line.SpList = new List<Sprite> { Blank("line_0"), Blank("line_1") };
        // Non-soda drinks get an empty soda list, not null; for a soda the list is replaced below.
        line.sodaSpries = new List<Sprite>();
        line.stepSecond = 0.2f;
        if (soda)
        {
            drink.bubblesSound = Clip("bubbles", 1);
            line.sodaSpries = new List<Sprite> { Blank("soda_line_0"), Blank("soda_line_1") };
            New("Bubbles", line.transform).AddComponent<ParticleSystem>();
        }
        return root;
    }

    /// <summary>
    /// Builds a fruit tagged with its kind, carrying Thing, Rigidbody2D and a RandomizerImage with
    /// two blank variants, and leaves it inactive. With a null pool it is a root object that
    /// Register turns into a prefab; otherwise it becomes one of the Start scene's pooled copies.
    /// </summary>
    static GameObject Fruit(string kind, Transform pool)
    {
        var fruit = Sprite(kind, pool);
        fruit.tag = kind;
        fruit.AddComponent<Thing>();
        fruit.AddComponent<Rigidbody2D>();
        fruit.AddComponent<RandomizerImage>().spList = new List<Sprite> { Blank(kind + "_0"), Blank(kind + "_1") };
        fruit.SetActive(false);
        return fruit;
    }

    static void MainCamera() => New("Main Camera").AddComponent<Camera>().tag = "MainCamera";

    /// <summary>
    /// Sized to Screen.width by Screen.height as read at build time. Builders use the returned
    /// RectTransform as the parent for their UI.
    /// </summary>
    static RectTransform Canvas()
    {
        var canvas = (RectTransform)New("Canvas", null, typeof(RectTransform), typeof(Canvas)).transform;
        canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
        return canvas;
    }

    /// <summary>
    /// Creates a GameObject with the given extra components under parent, or as a root object when
    /// parent is null.
    /// </summary>
    static GameObject New(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// The blank sprite is named after the object and defaults to 100 by 100.
    /// </summary>
    static GameObject Sprite(string name, Transform parent, int width = 100, int height = 100)
    {
        var go = New(name, parent);
        go.AddComponent<SpriteRenderer>().sprite = Blank(name, width, height);
        return go;
    }

    /// <summary>
    /// Every button carries an Image, which builders later fetch with GetComponent&lt;Image&gt;()
    /// to set sprites.
    /// </summary>
    static Button Button(string name, Transform parent)
    {
        var go = New(name, parent, typeof(RectTransform), typeof(Image));
        return go.AddComponent<Button>();
    }

    static Text Text(string name, Transform parent, string text)
    {
        var t = New(name, parent, typeof(RectTransform)).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Image(string name, Transform parent, Sprite sprite)
    {
        var image = New(name, parent, typeof(RectTransform)).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    /// <summary>
    /// A blank texture of the given size, cut whole into a sprite with its pivot at the centre.
    /// </summary>
    static Sprite Blank(string name, int width = 100, int height = 100)
    {
        var sprite = UnityEngine.Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// A mono clip at 44100 Hz with seconds times 44100 samples, truncated: 0.2 s gives 8820
    /// samples and 10 s gives 441000.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    // Sets a private [SerializeField], as the editor does.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
