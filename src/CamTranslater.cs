/*
 * Streams the device camera into this UI element and keeps its rotation, mirroring and aspect
 * ratio matched to the feed. OnEnable starts the camera and a polling coroutine. OnDisable stops
 * both and destroys the texture, so each enable creates a fresh camera texture.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CamTranslater : MonoBehaviour {

    public Quaternion baseRotation;
    private Coroutine changer;
    private WebCamTexture forwardCam;

    void Awake () {
        
	}
    void OnEnable()
    {
        Debug.Log("Initialize");
        // The rotation at enable time is the base onto which the coroutine adds the camera's angle
        // on each pass.
        baseRotation = transform.rotation;
        GUITexture NativeCameraLiveFeed = GetComponent<GUITexture>();
        WebCamDevice[] devices = WebCamTexture.devices;
        string nameBackFacing = string.Empty;
        for (int i = 0; i < devices.Length; i++)
        {
            Debug.Log("Device:" + devices[i].name + "IS FRONT FACING:" + devices[i].isFrontFacing);
            // When several devices are not front facing, the last one listed is used.
            if (!devices[i].isFrontFacing) nameBackFacing = devices[i].name;
        }
        forwardCam = new WebCamTexture(nameBackFacing, Screen.width, Screen.height, 60);
        forwardCam.Play();
        NativeCameraLiveFeed.texture = forwardCam;
        changer = StartCoroutine(Changer(forwardCam));
    }
    void OnDisable()
    {
        // The coroutine is stopped before the texture is destroyed because it reads the texture on
        // every pass.
        if (changer != null) StopCoroutine(changer);
        changer = null;
        if (forwardCam != null) { forwardCam.Stop(); Destroy(forwardCam); }
    }
    IEnumerator Changer(WebCamTexture texture = null)
    {
        while (true)
        {
            int cwNeeded = texture.videoRotationAngle;
            int ccwNeeded = -cwNeeded;
            // A vertically mirrored feed gets an extra 180 degrees, so an angle of 90 gives -90 +
            // 180 = 90.
            if (texture.videoVerticallyMirrored) ccwNeeded += 180;
            GetComponent<RectTransform>().localEulerAngles = new Vector3(0f, 0f, ccwNeeded);
            float videoRatio = (float)texture.width / texture.height;
            GetComponent<AspectRatioFitter>().aspectRatio = videoRatio;
            if (texture.videoVerticallyMirrored) GetComponent<GUITexture>().pixelInset = new Rect(1, 0, -1, 1);
            else GetComponent<GUITexture>().pixelInset = new Rect(0, 0, 1, 1);
            yield return new WaitForSeconds(0.001f);
            transform.rotation = baseRotation * Quaternion.AngleAxis(texture.videoRotationAngle, Vector3.up);
        }
    }
}
