/*
 * Keeps one persistent object that binds a native Android class to the current Unity activity in
 * Awake. It forwards toast, dialog, share, camera and notification requests to that class by
 * static method name. Later copies destroy themselves. Each forwarding method does nothing while
 * the static class reference is null, which is the case before the first Awake has run.
 */
using UnityEngine;

public class NativeFeatues : MonoBehaviour
{
    /// <summary>
    /// Static, so every copy shares the one native binding.
    /// </summary>
    private static AndroidJavaClass nativeJavaClass = null;

    public static NativeFeatues inst;
    void Awake()
    {
        if (inst == null)
        {
            inst = this;
            DontDestroyOnLoad(this.gameObject);
            nativeJavaClass = new AndroidJavaClass("ozgurgorgulu.unitydeviceinfoplugin.Native");
            // Passes the current activity so the native calls that follow have a context.
            nativeJavaClass.CallStatic("SetContext", new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"));
        }
        else
            Destroy(this.gameObject);
    }

    public void ShowShortToast(string mes)
    {
        if (nativeJavaClass != null)
        {
            // The false flag selects the short duration. ShowLongToast passes true.
            nativeJavaClass.CallStatic("ShowToast", mes, false);
        }
    }

    public void ShowLongToast(string mes)
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("ShowToast", mes, true);
        }
    }

    public void ShowAlertDialog()
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("ShowAlertDialog", "This is alert dialog title.", "Sample message", "Dismiss", true);
        }
    }

    public void Share()
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("Share", "This is shared text.", "Example share intent");
        }
    }

    public void OpenCamera()
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("OpenCamera");
        }
    }

    public void SendNotification()
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("SendNotification", "Notification title", "Notification content");
        }
    }
}
