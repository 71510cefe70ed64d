using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Shows an interstitial between scenes. One instance is kept across scenes.
/// </summary>
public class AdmobController : MonoBehaviour
{
    public static AdmobController Instance;

    // Google's public test unit for interstitials.
    public string interstitialId = "ca-app-pub-3940256099942544/1033173712";

    private InterstitialAd interstitial;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            RequestInterstitial();
        }
        else
            Destroy(gameObject);
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void SceneLoading()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        RequestInterstitial();
    }
}
