using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Camera feed background. isEnable is true only while a WebCamTexture started by PlayCamera is
/// playing.
/// </summary>
public class rawBtn : MonoBehaviour {

    public WebCamTexture CameraTexture;
    public static rawBtn inst;
    public bool isEnable;

    void Awake()
    {
        inst = this;
    }
    void Start () {
        
    }

    private IEnumerator PlayCamera()
    {
        // Waiting one frame defers camera start until after OnEnable returns.
        yield return null;
        RawImage BackgroundTexture = GetComponent<RawImage>();
        if (BackgroundTexture.texture != null)
        {
            // The old texture is detached, stopped and destroyed before a new default-device
            // WebCamTexture replaces it.
            BackgroundTexture.texture = null;
        }
        if (CameraTexture != null)
        {
            if (CameraTexture.isPlaying)
            {
                CameraTexture.Stop();
            }
        }

        if (CameraTexture != null)
        {
            Destroy(CameraTexture);
            CameraTexture = null;
        }
        CameraTexture = new WebCamTexture();
        CameraTexture.Play();
        BackgroundTexture.texture = CameraTexture;
        // This is set only after Play, which lets camstat swap the Drink material.
        isEnable = true;
    }

    void OnEnable()
    {
        StartCamAndroid();
    }
    
    void Update () {
        if (CameraTexture != null)
        {
            UpdateCameraBackground();
        }
    }

    private void StartCamAndroid()
    {

        //запрос разрешения на камеру (все по заметке)
        if (! PermisionRequest()) return;
        //тригерим корутину, которая запускает камеру.
        //запускал не сразу, а с ожиданием кадра, потому что требовалась задержка
        StartCoroutine(PlayCamera());
    }

    private bool PermisionRequest()
    {
        // This returns true only when permission is already granted. Otherwise start is left to
        // the callbacks.
        if (UniAndroidPermission.IsPermitted(AndroidPermission.CAMERA)) return true;
        UniAndroidPermission.RequestPremission(AndroidPermission.CAMERA,
            () =>
            {
                // On grant this re-enters StartCamAndroid, and the permission check now passes.
                StartCamAndroid();
            },
            () =>
            {
                // On denial the object deactivates, so OnDisable stops any texture and clears
                // isEnable.
                gameObject.SetActive(false);
            });
        return false;
    }

    //выключает камеру
    void OnDisable()
    {
        if (CameraTexture != null)
        {
            CameraTexture.Stop();
        }
        isEnable = false;
    }


    //подстраивает рему под разрешение камеры
    void UpdateCameraBackground()
    {
        // These values are recomputed every frame because rotation, mirroring and size come from
        // the running camera. For example, angle 90 with mirroring gives 90 degrees.
        int rotationAngle = CameraTexture.videoRotationAngle;
        int rotationLayerShift = -rotationAngle;

        if (CameraTexture.videoVerticallyMirrored)
        {
            rotationLayerShift += 180;
        }

        GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, rotationLayerShift);

        // For example, 1280 by 720 gives an aspect ratio of about 1.78 for the fitter.
        float videoRatio = (float)CameraTexture.width / CameraTexture.height;
        GetComponent<AspectRatioFitter>().aspectRatio = videoRatio;
        if (CameraTexture.videoVerticallyMirrored)
        {
            // A negative width with x at 1 flips the image horizontally.
            GetComponent<RawImage>().uvRect = new Rect(1, 0, -1, 1);
        }
        else
        {
            GetComponent<RawImage>().uvRect = new Rect(0, 0, 1, 1);
        }
     
       
    }
}
