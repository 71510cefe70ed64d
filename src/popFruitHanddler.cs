/*
 * Places a new fruit object at a random point in the current Drink's spawn box and sets its score
 * on Thing. It then registers the object with GameUI, plays a sound and, last of all, fires the
 * static drop subject. Awake stores the instance in the static inst, so the last instance to wake
 * is the one kept there. Spawning stops once GameUI's ReturnList holds MaxFruitCount objects.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;


public enum TipeAddingScores
{
    none,
    one,
    two
}

public class popFruitHanddler : MonoBehaviour
{

    public static popFruitHanddler inst;
    public static Subject<Unit> drop = new Subject<Unit>(); //ивент отпускания обьекта

    //компонент RectTransform
    public RectTransform rect;
    // шаг высоты по y между двумя обьектами
    public float HightStep = 80.55f;
    // максимальноое количество обьектов фруктов на сцене (с данными)
    public int MaxFruitCount = 10;

    private void Awake()
    {
        inst = this;
    }

    void Start()
    {
    }

    public void Inst(GameObject newObj, TipeAddingScores scoresType, double stockScores, bool isIce = false)
    {
        // With MaxFruitCount 10, a call at count 10 spawns nothing.
        if (GameUI.Instance.ReturnList.Count >= MaxFruitCount) return; // проверка на МаксФрукт

        var drink = FindObjectOfType<Drink>(); // нахождение напитка

        // x and y are each drawn between the two border points, and z is kept; e.g. borders at
        // (-2,1) and (2,3) give x in [-2,2] and y in [1,3].
        newObj.transform.position = new Vector3(Random.Range(drink.LeftBordToCreate.position.x, drink.RightBordToCreate.position.x),
            Random.Range(drink.LeftBordToCreate.position.y, drink.RightBordToCreate.position.y),
            newObj.transform.position.z);

        // Score handed to Thing: none gives 0, one gives stockScores, two gives stockScores + 1;
        // e.g. stockScores 5 with two yields 6.
        switch (scoresType)
        {
            case TipeAddingScores.none:
                newObj.GetComponent<Thing>().SetUpScores(0, drink.isEmpty);
                break;
            case TipeAddingScores.one:
                newObj.GetComponent<Thing>().SetUpScores(stockScores, drink.isEmpty);
                break;
            case TipeAddingScores.two:
                newObj.GetComponent<Thing>().SetUpScores(stockScores + 1, drink.isEmpty);
                break;
            default:
                throw new ArgumentOutOfRangeException("scoresType", scoresType, null);
        }
        GameUI.Instance.SetSteck(newObj);

        //for spowner screnes + sounds
        if (drink.isEmpty)
        {
            // The ice sound plays only into an empty drink; a filled drink always gets the splash.
            if (isIce)
            {
                SoundController.Instance.Play("empty_ice");
            }
            else
            {
                SoundController.Instance.Play("coktail_empty");
            }
        }
        else
        { SoundController.Instance.Play("coktail_splash"); }
        //for spowner screnes + sounds
        drop.OnNext(Unit.Default);
    }
}

[Serializable]
public class FruitType
{
    public List<GameObject> fruitButton;
}

[Serializable]
public class GlassButton
{
    public List<GameObject> GlassButton_list;
}
