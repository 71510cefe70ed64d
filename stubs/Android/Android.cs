// Stand-ins for the Android plugins (a device, not rebuilt): UnityAndroidExtras prints its toasts
// and dialogs, and raises its events when the Java side reports a tap on a dialog's button;
// UniAndroidPermission grants and remembers a permission unless CAMERA_PERMISSION=deny.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnityAndroidExtras
{
    public static UnityAndroidExtras instance = new UnityAndroidExtras();

    public static event Action onAlertViewButtonClicked;
    public static event Action onAlertViewNegativeButtonClicked;

    public void Init() => Debug.Log("UnityAndroidExtras.Init");

    public void makeToast(string text, int duration) => Debug.Log("Toast: " + text);

    public void alert(string message, string okText) => Debug.Log($"Alert: {message} [{okText}]");

    public void alert(string message, string okText, string cancelText) => Debug.Log($"Alert: {message} [{okText}] [{cancelText}]");

    // Called by the Java side when the user taps the dialog's buttons.
    public void onAlertButtonClicked(string button) => onAlertViewButtonClicked?.Invoke();

    public void onAlertNegativeButtonClicked(string button) => onAlertViewNegativeButtonClicked?.Invoke();
}

public enum AndroidPermission { CAMERA }

public static class UniAndroidPermission
{
    internal static HashSet<AndroidPermission> granted = new HashSet<AndroidPermission>();

    public static bool IsPermitted(AndroidPermission permission) => granted.Contains(permission);

    public static void RequestPremission(AndroidPermission permission, Action onAllow = null, Action onDeny = null)
    {
        Debug.Log("Permission asked: " + permission);
        if (Environment.GetEnvironmentVariable("CAMERA_PERMISSION") == "deny")
        {
            onDeny?.Invoke();
            return;
        }
        granted.Add(permission);
        onAllow?.Invoke();
    }
}
