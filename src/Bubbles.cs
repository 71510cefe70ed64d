/*
 * Animates pooled UI images found by tag as coloured bubbles rising from below the canvas to above
 * it. All tagged objects are hidden at start. While this component is enabled, each interval tick
 * waits a random 0–4 seconds, takes one inactive object and launches it. The tween deactivates the
 * object on arrival, which returns it to the pool.
 */
using System;
using System.Linq;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public class Bubbles : MonoBehaviour {

    public Canvas canvas;
    public string tag;
    public float interval;
    [Range(0, 255)] public byte colorMin;
    [Range(0, 255)] public byte colorMax;
    [Range(0, 255)] public byte alphaMin;
    [Range(0, 255)] public byte alphaMax;
    [Range(0, 60)] public int sizeMin;
    [Range(60, 500)] public int sizeMax;
    [Range(0, 1)] public float durationMin;
    [Range(1, 10)] public float durationMax;

    void Start()
    {
        var size     = canvas.GetComponent<RectTransform>().sizeDelta;
        // Tagged objects are looked up once, and the observable replays the same array to each
        // subscriber.
        var glares   = Observable.Return(GameObject.FindGameObjectsWithTag(tag)).SelectMany(_=>_.ToObservable());
        glares.Subscribe(go => { go.SetActive(false); });

        this.OnEnableAsObservable()
            .StartWith(Unit.Default)
            .SelectMany(_ =>
                Observable.Interval(TimeSpan.FromMilliseconds(interval)).DoOnCompleted(() => DOTween.KillAll()).TakeUntilDisable(this))
            .SelectMany(_ => Observable.Timer(TimeSpan.FromMilliseconds(UnityEngine.Random.Range(0, 4000))))
            .SelectMany(_ => glares.Where(go => !go.activeSelf).Take(1))
            .Subscribe(go =>
            {
                go.SetActive(true);
                var glareRt = go.GetComponent<RectTransform>();
                var glareIm = go.GetComponent<Image>();
                var glareSize = UnityEngine.Random.Range(sizeMin, sizeMax);
                // Duration grows as size shrinks, so big bubbles rise faster: with durations
                // 0.5–5, sizes 20–120 and a size of 50, 0.5 + 4.5 × 100 / 50 = 9.5 seconds.
                var duration= durationMin + (durationMax - durationMin) * (sizeMax - sizeMin) / glareSize;
                glareRt.sizeDelta               = new Vector2(glareSize, glareSize);
                glareRt.localPosition           = new Vector2(UnityEngine.Random.Range(-size.x / 2, size.x / 2), -size.y / 2 - glareSize/2);
                glareIm.color                   = new Color32(
                    (byte)UnityEngine.Random.Range(colorMin, colorMax),
                    (byte)UnityEngine.Random.Range(colorMin, colorMax),
                    (byte)UnityEngine.Random.Range(colorMin, colorMax),
                    (byte) UnityEngine.Random.Range(alphaMin, alphaMax)
                    );
                glareRt.DOLocalMoveY(size.y / 2 + glareRt.sizeDelta.y/2, duration).OnComplete(()=> go.SetActive(false));
            }).AddTo(this);
    }
}
