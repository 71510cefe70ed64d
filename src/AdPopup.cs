/*
 * Shows a popup that offers a rewarded video ad and reports the outcome on the static Result
 * stream: Skipped on cancel, Failed when no ad is ready, or the ad system's own result later.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UniRx;


[RequireComponent(typeof(CanvasGroup))]
public class AdPopup : MonoBehaviour {
	
	private const string zone = "rewardedVideo";

	public static AdPopup instance;
	public static Subject<ShowResult> Result = new Subject<ShowResult>();

	public static void Show(){
		instance.gameObject.SetActive(true);
	}
	public static void Close(){
		instance.gameObject.SetActive(false);

	}

	#region button actions
	public void Cancel(){
		SoundController.Instance.Play("click");
		Result.OnNext(ShowResult.Skipped);
		Close();
	}
	public void ShowRewardedVideo(){
		SoundController.Instance.Play("click");
		if (!Advertisement.IsReady(zone)) {
			Result.OnNext(ShowResult.Failed);
			Close();
			GetComponent<AndroidExtras>().showToast(LanguageController.GetString("unity_failed"));
			return;
		}

		// Result.OnNext becomes the ad callback, so the outcome arrives after the popup has
		// already closed.
		Advertisement.Show(zone, new ShowOptions
		{
			resultCallback = Result.OnNext
		});
		Close();
		return;
	}
	#endregion
}
