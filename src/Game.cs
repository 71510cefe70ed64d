/*
 * Sets up a level: fits the camera to the background, spawns the drink prefab for itemIndex, and,
 * on each new fill, pops random fruits for that drink.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Triggers;

[System.Serializable]
public class numericListFromGlass
{
    [SerializeField]
    public List<int> numeric_glass;
}

public class Game : MonoBehaviour
{
    public static Game Instance;

    public List<DrinkFruits> drinkFruits;
    public SpriteRenderer bgRenderer;
    [HideInInspector]
    public static int itemIndex;
    [HideInInspector]
    public Drink drink;


    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        UPDbackAndCam();
        StartCoroutine(CreateDrink());
        
        // Skip(1) ignores the value sent on subscribe. Each fill start then pops one fruit every
        // 300 ms, 7 to 10 times, because the int Random.Range excludes its upper bound.
        Drink.isFilling
            .Skip(1)
            .Where(f => f)
            .SelectMany(_ => Observable.Interval(System.TimeSpan.FromMilliseconds(300)).Take(Random.Range(7, 11)))
            .Subscribe(_ => popFruitHanddler.inst.Inst(Fruits.Get(MyUtils.RandomElement(drinkFruits[itemIndex].fruits).tag), TipeAddingScores.none, 0, false))
            .AddTo(this);
    }

    IEnumerator CreateDrink()
    {
        // Waits one frame before spawning.
        yield return null;

        // The resource name uses a two-digit index, so itemIndex 3 loads Drink_03.
        drink = Instantiate(Resources.Load<GameObject>("Prefabs/Items/Drink_" + itemIndex.ToString("D2")), new Vector3(0f, 0f, 200f), Quaternion.identity).GetComponent<Drink>();
    }

    void UPDbackAndCam()
    {
        float halfCamY = Camera.main.orthographicSize;
        float camY = halfCamY * 2;
        float camX = camY * Camera.main.aspect;
        // If the background is narrower than the view, the camera is zoomed in by that ratio and
        // moved down so the bottom edge stays put. For example, width 8 against a view of 10 with
        // size 5 gives size 4 and y = -1.
        if (bgRenderer.bounds.size.x < camX) {
			Camera.main.orthographicSize = halfCamY * bgRenderer.bounds.size.x / camX;
			Camera.main.transform.position = new Vector3 (0, Camera.main.orthographicSize - halfCamY, 0);
		}
        bgRenderer.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        StopAllCoroutines();
        Fruits.Reset();
    }

    [System.Serializable]
    public struct DrinkFruits
    {
        public List<GameObject> fruits;
    }
}
