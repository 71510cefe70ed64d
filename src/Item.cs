/*
 * Unlocks a button by watching an ad. Its saved onClick listeners stay disabled until the item is
 * unlocked, then the lock image is hidden for good.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;
using UniRx.Triggers;
using UnityEngine.Advertisements;

[RequireComponent(typeof(Button))]
public class Item : MonoBehaviour
{
    public Image _lock;

    // Use this for initialization
    void Start()
    {
        // The object's name is the PlayerPrefs key for the unlock flag.
        string item = gameObject.name;

        // Each click shows the ad popup and waits for its first result. Only a Finished result
        // saves the flag and unlocks. Take(1) below ends the chain after the first unlock, so
        // later clicks no longer show the popup.
        gameObject.GetComponent<Button>().OnClickAsObservable()
                  .Do(_ => AdPopup.Show())
                  .SelectMany(__ => AdPopup.Result
                                           .Take(1)
                                           .Do(_ => AdPopup.Close())
                                           .Where(r => r == ShowResult.Finished)
                                           .Do(_ => PlayerPrefs.SetInt(item, 1))
                                           .Select(_ => true))
                  .StartWith(PlayerPrefs.GetInt(item, 0) == 1 || !_lock.gameObject.activeSelf)
                  .DoOnSubscribe(() => {
                      // Listeners are turned off before the starting value arrives, so an item
                      // already unlocked is switched straight back on.
                      SetPersistentListenerState(UnityEventCallState.Off);
                  })
                  .Where(unlock => unlock)
                  .Take(1)
                  .Do(_ => _lock.gameObject.SetActive(false))
                  .Subscribe(_ => SetPersistentListenerState(UnityEventCallState.RuntimeOnly));
    }

	/// <summary>
	/// Applies the state to every persistent onClick listener, indices 0 to count - 1.
	/// </summary>
	void SetPersistentListenerState (UnityEventCallState state) {
        Observable.Range(0, GetComponent<Button>().onClick.GetPersistentEventCount())
                  .Subscribe(i => GetComponent<Button>().onClick.SetPersistentListenerState(i, state));
	}
}
