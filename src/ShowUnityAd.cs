/*
 * Keeps one persistent Unity Ads controller that shows rewarded videos. There are two entry
 * points, which differ only in their result callback. ShowAd adds the coin reward when a video
 * finishes. ShowAdUnlock marks a drink index as unlocked in PlayerPrefs. When no ad is ready, both
 * show a localized error toast instead. While an ad plays, WaitForAd freezes Time.timeScale and
 * then restores it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Advertisements;

public class ShowUnityAd : MonoBehaviour
{
    public static bool isInternetConnected = false;

    public bool UnityTestMode;

    private string tempUnlockObject;

    public string description = "Параметры для UnityAdS";
    public string ZoneID = "rewardedVideo";


    public static ShowUnityAd inst;

    /// <summary>
    /// Set by ShowAdUnlock and read later in the callback. A second call before the first ad
    /// finishes overwrites it.
    /// </summary>
    int indexElement;

    void Awake()
    {
        if (inst == null)
        {
            inst = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
            Destroy(this.gameObject);
    }


    // Show AdS.
    public void ShowAd()
    {
        if (string.Equals(ZoneID, string.Empty))
        {
            ZoneID = null;
        }

        ShowOptions options = new ShowOptions();
        // Finished adds coins. Skipped only logs. Failed shows the error toast.
        options.resultCallback = AdCallbackhandler;

        if (Advertisement.IsReady(ZoneID))
        {
            Advertisement.Show(ZoneID, options);
            StartCoroutine(WaitForAd());
        }
        else
            NativeFeatues.inst.ShowLongToast(Localization.inst.GetString("ErrAds"));

    }

    public void ShowAdUnlock(int index)
    {
        indexElement = index;
        if (string.Equals(ZoneID, string.Empty))
        {
            ZoneID = null;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandlerIndex;

        if (Advertisement.IsReady(ZoneID))
        {
            Advertisement.Show(ZoneID, options);
            StartCoroutine(WaitForAd());
        }
        else
            NativeFeatues.inst.ShowLongToast(Localization.inst.GetString("ErrAds"));

    }

    private void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                ADSSetParams();
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                NativeFeatues.inst.ShowLongToast(Localization.inst.GetString("ErrAds"));
                break;
        }
    }

    private void AdCallbackhandlerIndex(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                UnlockObjeckts();
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                NativeFeatues.inst.ShowLongToast(Localization.inst.GetString("ErrAds"));
                break;
        }
    }

    private void UnlockObjeckts()
    {
        // The index is padded to two digits: 3 gives "Drink_03", 12 gives "Drink_12" and 123 gives
        // "Drink_123".
        PlayerPrefs.SetInt("Drink_" + indexElement.ToString("D2"), 1);
    }

    private void ADSSetParams()
    {
        GlobalStatsLib.GlobalStats.Scores += GlobalStatsLib.GlobalStats.popMoneyCoins;
        SoundController.Instance.Play("coins");
    }


    private IEnumerator WaitForAd()
    {
        // Saves the current scale so it can be restored rather than reset to 1.
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        // Waits one frame so Advertisement.isShowing can become true before the loop checks it.
        // Frame yields still run while timeScale is 0.
        yield return null;

        while (Advertisement.isShowing)
            yield return null;

        // Restores the scale once the ad is no longer showing.
        Time.timeScale = currentTimeScale;
    }
}
