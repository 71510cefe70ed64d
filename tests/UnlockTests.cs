/*
 * Tests drive the game through `GameTest` helpers: `Load` opens a scene, `Play` runs scripted
 * commands such as clicks and timed runs, and `Named`, `Scene` and `Printed` report what resulted.
 * They cover the drink-unlock flow, where clicking a locked drink opens `AdPopup` and a finished
 * video hides its lock and stores the unlock. Setting the `ADS` variable makes the ad end as none,
 * skipped or failed, which leaves drinks locked and pays no coins. Other tests check the coin
 * reward, the time-scale pause during an ad, and the native plugin and Android extras wrappers.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using GlobalStatsLib;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class UnlockTests : GameTest
{
    /// <summary>
    /// Returns the lock child of the named item; an active lock means the drink is still locked.
    /// </summary>
    static GameObject LockOf(string item) => Named(item).GetComponent<Item>()._lock.gameObject;

    /// <summary>
    /// Precondition: the item must be locked, or no popup opens and the final assertion fails.
    /// </summary>
    static void OpenPopupOf(string item)
    {
        Load("Start");
        Load("Select");
        Play("click " + item, "run 0.1");
        Assert.NotNull(Named("AdPopup"));
    }

    [Fact]
    public void AFinishedVideoUnlocksTheDrink()
    {
        OpenPopupOf("Drink_01");
        Assert.Equal("Select", Scene);
        Play("click Watch", "run 0.1");
        Assert.Null(Named("AdPopup"));
        Assert.False(LockOf("Drink_01").activeSelf);
        // The unlock is saved under the drink's own name with the value 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Drink_01"));
        Play("click Drink_01", "run 0.1");
        Assert.Equal("Game", Scene);
        // Drink_01 maps to item index 1 in the game scene.
        Assert.Equal(1, Game.itemIndex);
    }

    [Fact]
    public void TheUnlockIsKeptForTheNextStart()
    {
        // Runs the built game as a separate process fed by standard input, so the unlock must
        // survive a real restart rather than in-memory state.
        string Start(string input)
        {
            var start = new ProcessStartInfo("dotnet", "Example.dll") { RedirectStandardInput = true, RedirectStandardOutput = true };
            // Both runs share one HOME directory, so the second run sees what the first one saved.
            start.Environment["HOME"] = Directory.CreateDirectory(Path.Combine(Home, "restart")).FullName;
            using var game = Process.Start(start);
            game.StandardInput.Write(input);
            // Closing input lets the game reach end of commands and exit.
            game.StandardInput.Close();
            // Output is read fully before waiting, so a full output pipe cannot block the exit.
            var output = game.StandardOutput.ReadToEnd();
            game.WaitForExit();
            return output;
        }
        Start("click Play\nrun 0.2\nclick Drink_01\nrun 0.1\nclick Watch\nrun 0.2\n");
        // The second run never clicks Watch, so finding the drink clone in the `show` output
        // proves the saved unlock was loaded.
        Assert.Contains("drink: Drink_01(Clone)", Start("click Play\nrun 0.2\nclick Drink_01\nrun 0.2\nshow\n"));
    }

    [Theory]
    [InlineData("click Cancel")]
    [InlineData("key Escape")]
    public void CancelOrEscapeClosesThePopupAndTheDrinkStaysLocked(string command)
    {
        OpenPopupOf("Drink_01");
        Play(command, "run 0.1");
        Assert.Null(Named("AdPopup"));
        Assert.Equal("Select", Scene);
        Assert.True(LockOf("Drink_01").activeSelf);
        // Cancelling writes no key at all, not even a 0.
        Assert.False(PlayerPrefs.HasKey("Drink_01"));
    }

    [Theory]
    [InlineData("none", "en-US", "Toast: Failed to load the video. Check internet connection")]
    [InlineData("none", "ru-RU", "Toast: Не удалось загрузить видео. Проверьте соединение с интернетом")]
    [InlineData("skipped", "en-US", "Ad shows")]
    public void AVideoThatDidNotFinishLeavesTheDrinkLocked(string ads, string language, string printed)
    {
        Environment.SetEnvironmentVariable("ADS", ads);
        // The UI culture picks the language of the failure toast, as the two `none` cases show.
        CultureInfo.CurrentUICulture = new CultureInfo(language);
        OpenPopupOf("Drink_02");
        Play("click Watch", "run 0.1");
        Assert.Contains(printed, Printed);
        Assert.Null(Named("AdPopup"));
        Assert.True(LockOf("Drink_02").activeSelf);
        Play("click Drink_02", "run 0.1");
        // Clicking a drink that is still locked keeps the player on Select.
        Assert.Equal("Select", Scene);
    }

    [Fact]
    public void CoinsForAFinishedAd()
    {
        Load("Start");
        Play("click Coins", "run 0.1");
        Assert.Equal(50, GlobalStats.Scores);
        Assert.True(Sound("coins").isPlaying);
    }

    [Theory]
    [InlineData("skipped", "Ad skipped")]
    [InlineData("failed", "Native.ShowToast(Failed to load the video. Check internet connection, True)")]
    [InlineData("none", "Native.ShowToast(Failed to load the video. Check internet connection, True)")]
    public void NoCoinsForAnAdThatDidNotFinish(string ads, string printed)
    {
        Environment.SetEnvironmentVariable("ADS", ads);
        Load("Start");
        Play("click Coins", "run 0.1");
        Assert.Contains(printed, Printed);
        Assert.Equal(0, GlobalStats.Scores);
    }

    [Theory]
    [InlineData(null, false)]
    [InlineData("skipped", true)]
    public void AFinishedUnlockAdUnlocksItsDrinkForTheNextSelectAndPaysNoCoins(string ads, bool locked)
    {
        // A null value removes `ADS`, and the ad then finishes, which is why Drink_01 ends
        // unlocked.
        Environment.SetEnvironmentVariable("ADS", ads);
        Load("Start");
        // Called directly from Start, so the unlock must be stored and applied only when Select
        // loads; index 1 targets Drink_01.
        ShowUnityAd.inst.ShowAdUnlock(1);
        Host.Run(0.1f);
        Load("Select");
        Assert.Equal(locked, LockOf("Drink_01").activeSelf);
        Assert.True(LockOf("Drink_02").activeSelf);
        Assert.Equal(0, GlobalStats.Scores);
    }

    [Fact]
    public void TheGameStandsStillWhileAnAdShows()
    {
        Load("Start");
        // No run step follows the click, so the pause is observed while the ad is showing; after
        // 0.1 s time resumes and 50 coins are paid.
        Play("click Coins");
        Assert.Equal(0f, Time.timeScale);
        Play("run 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(50, GlobalStats.Scores);
    }

    [Fact]
    public void NativeFeaturesReachTheJavaPluginFromOneInstance()
    {
        Load("Start");
        var native = NativeFeatues.inst;
        native.ShowShortToast("short");
        native.ShowLongToast("long");
        native.ShowAlertDialog();
        native.Share();
        native.OpenCamera();
        native.SendNotification();
        // Each call must be printed with the plugin class prefix and the arguments the wrapper
        // supplies.
        foreach (var call in new[] { "ShowToast(short, False)", "ShowToast(long, True)", "ShowAlertDialog(This is alert dialog title., Sample message, Dismiss, True)",
                     "Share(This is shared text., Example share intent)", "OpenCamera()", "SendNotification(Notification title, Notification content)" })
            Assert.Contains("ozgurgorgulu.unitydeviceinfoplugin.Native." + call, Printed);
        // Reloading Start must keep the same instance and create no duplicate.
        Load("Start");
        Assert.Same(native, Object.FindObjectOfType<NativeFeatues>());
        Assert.Single(Object.FindObjectsOfType<NativeFeatues>());
    }

    [Fact]
    public void AndroidExtrasShowsToastsAndDialogsAndHearsTapsOnlyWhileEnabled()
    {
        var extras = new GameObject("Extras").AddComponent<AndroidExtras>();
        // Advances one frame before the calls are made.
        Host.Frame();
        extras.showToast("hello");
        extras.showAlertDialog("Sure?", "Yes");
        extras.showAlertDialog("Sure?", "Yes", "No");
        UnityAndroidExtras.instance.onAlertButtonClicked("Yes");
        UnityAndroidExtras.instance.onAlertNegativeButtonClicked("No");
        // Splitting into lines makes each check match a whole printed line.
        var lines = Printed.Split(Environment.NewLine);
        Assert.Contains("Toast: hello", lines);
        Assert.Contains("Alert: Sure? [Yes]", lines);
        Assert.Contains("Alert: Sure? [Yes] [No]", lines);
        Assert.Contains("positive clicked", lines);
        Assert.Contains("negative clicked", lines);
        extras.gameObject.SetActive(false);
        // Once the object is disabled, the callbacks must print nothing, so the output length
        // stays the same.
        var before = Printed.Length;
        UnityAndroidExtras.instance.onAlertButtonClicked("Yes");
        UnityAndroidExtras.instance.onAlertNegativeButtonClicked("No");
        Assert.Equal(before, Printed.Length);
    }
}
