/*
 * Sends toast and alert requests to the UnityAndroidExtras singleton and logs which alert button
 * was pressed. The click handlers are attached in OnEnable and removed in OnDisable, so a disabled
 * component receives no alert callbacks. Start calls Init before this component asks for any toast
 * or alert.
 */
using UnityEngine;

public class AndroidExtras : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {

		UnityAndroidExtras.onAlertViewButtonClicked += onAlertButtonClicked;
		UnityAndroidExtras.onAlertViewNegativeButtonClicked += onAlertNegativeButtonClicked;
	}
	void OnDisable()
	{
		UnityAndroidExtras.onAlertViewButtonClicked -= onAlertButtonClicked;
		UnityAndroidExtras.onAlertViewNegativeButtonClicked -= onAlertNegativeButtonClicked;
	}
	void Start() {
		UnityAndroidExtras.instance.Init ();
	}
	public void showToast(string text) {
		UnityAndroidExtras.instance.makeToast (text, 1);

	}



	
	// Update is called once per frame
	void Update () {
	
	}
	public void showAlertDialog(string alertText, string okText) {
		UnityAndroidExtras.instance.alert (alertText, okText);

	}
	public void showAlertDialog(string alertText, string okText, string cancelText) {
		UnityAndroidExtras.instance.alert (alertText, okText, cancelText);

	}

	public void onAlertButtonClicked()
	{
		Debug.Log ("positive clicked");
	}
	public void onAlertNegativeButtonClicked()
	{
		Debug.Log ("negative clicked");
	
	}

}
