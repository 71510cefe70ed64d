/*
 * Checks the glass scene's camera feed and popups, the music and sound controls, and behaviours
 * built on bare GameObjects: the live feed, rising bubbles and sprite randomizing. Scene tests
 * click named buttons through Play and run time forward, while the others build objects by hand
 * and step frames with Host.Frame or Host.Run so that components start before any check. Setting
 * CAMERA_PERMISSION to deny makes the permission request fail; the base class clears it before
 * each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class SceneTests : GameTest
{
    /// <summary>
    /// Each call makes a new sprite, so two calls give two distinct entries in a set.
    /// </summary>
    static Sprite Blank() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), default);

    [Fact]
    public void CameraButtonStartsAndStopsTheFeedBehindTheDrink()
    {
        var drink = EnterGame(0);
        var feed = Object.FindObjectOfType<camstat>().rb;
        var button = Named("CameraButton").GetComponent<Image>();
        // The first click prints the camera permission request and starts the feed.
        Play("click CameraButton", "run 0.1");
        Assert.Contains("Permission asked: CAMERA", Printed);
        var camera = feed.CameraTexture;
        Assert.True(feed.isEnable && camera.isPlaying);
        Assert.Same(camera, feed.GetComponent<RawImage>().texture);
        // The fitter must hold 640/480, about 1.333, a frame's width over its height.
        Assert.Equal(640f / 480, feed.GetComponent<AspectRatioFitter>().aspectRatio, 3);
        Assert.Equal(new Rect(0, 0, 1, 1), feed.GetComponent<RawImage>().uvRect);
        // While the feed runs, the drink renders with CamMat and the button shows camera_off;
        // stopping it restores NotCamMat and camera_on.
        Assert.Equal("CamMat", drink.GetComponent<SpriteRenderer>().material.name);
        Assert.Equal("camera_off", button.sprite.name);
        Play("click CameraButton", "run 0.1");
        Assert.False(feed.isEnable || camera.isPlaying);
        Assert.Equal("NotCamMat", drink.GetComponent<SpriteRenderer>().material.name);
        Assert.Equal("camera_on", button.sprite.name);
    }

    [Fact]
    public void DeniedCameraTurnsTheFeedOff()
    {
        // Set before EnterGame so the permission request is refused.
        Environment.SetEnvironmentVariable("CAMERA_PERMISSION", "deny");
        EnterGame(0);
        var feed = Object.FindObjectOfType<camstat>().rb;
        Play("click CameraButton", "run 0.1");
        // A refused permission must deactivate the feed object and leave no camera texture.
        Assert.False(feed.gameObject.activeSelf);
        Assert.False(feed.isEnable);
        Assert.Null(feed.CameraTexture);
    }

    [Fact]
    public void LiveFeedPlaysTheBackCameraUprightAtItsAspect()
    {
        // Built by hand, then one 0.1-second run lets the components start.
        var go = new GameObject("Feed", typeof(RectTransform), typeof(GUITexture), typeof(AspectRatioFitter), typeof(CamTranslater));
        Host.Run(0.1f);
        var camera = (WebCamTexture)go.GetComponent<GUITexture>().texture;
        // The back camera must be chosen and playing, fitted at the screen's 1080/1920, about
        // 0.5625, unrotated and with a full inset.
        Assert.Equal("Back Camera", camera.deviceName);
        Assert.True(camera.isPlaying);
        Assert.Equal(1080f / 1920, go.GetComponent<AspectRatioFitter>().aspectRatio, 3);
        Assert.Equal(0, go.transform.localEulerAngles.z, 3);
        Assert.Equal(new Rect(0, 0, 1, 1), go.GetComponent<GUITexture>().pixelInset);
        // Deactivating the object must stop the camera.
        go.SetActive(false);
        Assert.False(camera.isPlaying);
    }

    [Fact]
    public void FruitAndGlassPopupsShowOneAtATimeAndMenuToggles()
    {
        EnterGame(0);
        var popups = Object.FindObjectOfType<checker_popup>();
        // Joins both popup buttons' sprite names, fruit first, for short checks.
        string Sprites() => popups.f_button.GetComponent<Image>().sprite.name + " " + popups.g_butoon.GetComponent<Image>().sprite.name;
        // Opening one popup closes the other, and clicking the open one's button again closes it
        // and leaves the status all_close.
        Play("click FruitButton");
        Assert.True(popups.fruit_noda.activeSelf && !popups.glass_noda.activeSelf);
        Assert.Equal("fruit_open glass_idle", Sprites());
        Play("click GlassButton");
        Assert.True(!popups.fruit_noda.activeSelf && popups.glass_noda.activeSelf);
        Assert.Equal("fruit_idle glass_open", Sprites());
        Play("click GlassButton");
        Assert.False(popups.fruit_noda.activeSelf || popups.glass_noda.activeSelf);
        Assert.Equal("fruit_idle glass_idle", Sprites());
        Assert.Equal(popup_stat.all_close, popups.status);
        // The menu button toggles ObjPOPUP on and off.
        var menu = Object.FindObjectOfType<popupOpenner>().ObjPOPUP;
        Play("click MenuButton");
        Assert.True(menu.activeSelf);
        Play("click MenuButton");
        Assert.False(menu.activeSelf);
    }

    [Fact]
    public void MusicButtonPlaysIdleLoopedThenStopsIt()
    {
        EnterGame(0);
        var button = Named("MusicButton").GetComponent<Image>();
        // Music on plays idle in a loop with the button on music_on; a second click stops it and
        // shows music_off.
        Play("click MusicButton", "run 0.1");
        Assert.True(Sound("idle").isPlaying && Sound("idle").loop);
        Assert.Equal("music_on", button.sprite.name);
        Play("click MusicButton", "run 0.1");
        Assert.False(Sound("idle").isPlaying);
        Assert.Equal("music_off", button.sprite.name);
    }

    [Fact]
    public void SoundControllerPlaysAndStopsByNameAndKeepsMute()
    {
        Load("Start");
        var sounds = SoundController.Instance;
        // Stopping coins by name must leave the looping idle playing, and AllStop then stops it as
        // well.
        sounds.Play("coins");
        sounds.Play("idle", true);
        sounds.Stop("coins");
        Assert.False(Sound("coins").isPlaying);
        Assert.True(Sound("idle").isPlaying);
        sounds.AllStop();
        Assert.False(Sound("idle").isPlaying);
        // Setting isMute mutes every source and stores the string True under mute_sound.
        sounds.isMute = true;
        Assert.All(sounds.src, s => Assert.True(s.mute));
        Assert.Equal("True", PlayerPrefs.GetString("mute_sound"));
    }

    [Fact]
    public void BubblesRiseOneByOneAcrossTheCanvasAndHide()
    {
        // With a 2000-high canvas and a 50-wide bubble, a bubble must start at -(1000 + 25) =
        // -1025 and finish at +1025.
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1000, 2000);
        // Four tagged images form the pool; the first frame must hide all of them.
        var pool = Enumerable.Range(0, 4).Select(i => new GameObject("Bubble" + i, typeof(RectTransform), typeof(Image)) { tag = "Bubble" }).ToList();
        // Sizes 50 to 51 must give a width of 50, and a one-second duration keeps the rise within
        // the 120-frame loop further down.
        var bubbles = new GameObject("Bubbles").AddComponent<Bubbles>();
        (bubbles.canvas, bubbles.tag, bubbles.interval) = (canvas.GetComponent<Canvas>(), "Bubble", 100);
        (bubbles.sizeMin, bubbles.sizeMax, bubbles.durationMin, bubbles.durationMax, bubbles.alphaMax) = (50, 51, 1, 1, 255);
        Host.Frame();
        Assert.All(pool, b => Assert.False(b.activeSelf));
        GameObject rising = null;
        // Waits up to 600 frames for the first bubble to appear.
        for (int i = 0; i < 600 && rising == null; i++)
        {
            Host.Frame();
            rising = pool.FirstOrDefault(b => b.activeSelf);
        }
        var rect = (RectTransform)rising.transform;
        Assert.Equal(-1025, rect.localPosition.y, 1);
        Assert.InRange(rect.localPosition.x, -500, 500);
        Assert.Equal(50, rect.sizeDelta.x);
        // The bubble may only rise from frame to frame; the loop ends when it hides, which must
        // happen at the top within 120 frames.
        for (int i = 0; i < 120 && rising.activeSelf; i++)
        {
            var y = rect.localPosition.y;
            Host.Frame();
            Assert.True(rect.localPosition.y >= y);
        }
        Assert.False(rising.activeSelf);
        Assert.Equal(1025, rect.localPosition.y, 1);
    }

    [Fact]
    public void RandomizerImagePicksOneOfItsSpritesOnEachEnable()
    {
        // Starting inactive means every sprite the randomizer sets comes from the enables below.
        var go = new GameObject("Fruit", typeof(SpriteRenderer));
        go.SetActive(false);
        var randomizer = go.AddComponent<RandomizerImage>();
        randomizer.spList = new List<Sprite> { Blank(), Blank() };
        Host.Frame();
        var seen = new HashSet<Sprite>();
        // Forty enables show both sprites unless the picks fall very unevenly: with even odds, the
        // chance of missing one is 2 in 2^40.
        for (int i = 0; i < 40; i++)
        {
            go.SetActive(true);
            seen.Add(go.GetComponent<SpriteRenderer>().sprite);
            go.SetActive(false);
        }
        Assert.Equal(randomizer.spList.ToHashSet(), seen);
    }
}
