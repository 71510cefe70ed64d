/*
 * Animates a sprite renderer by stepping through a sprite list every stepSecond seconds, switching
 * to the soda sprites while Drink.isFilling is true and those exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class DrinkLineHandl : MonoBehaviour
{
    public List<Sprite> SpList;
    public List<Sprite> sodaSpries;
    private List<Sprite> sprites;
    public float stepSecond;
    public SpriteRenderer spRender;

    // Use this for initialization
    void Start()
    {
       // BoolReactiveProperty sends its current value on subscribe, so sprites is set before the
       // coroutine's first frame.
       Drink.isFilling
            .DoOnSubscribe(() => { sprites = SpList; })
            .Subscribe(f => { 
                sprites = f && sodaSpries.Count != 0 ? sodaSpries : SpList; 
            }).AddTo(this);


        StartCoroutine(coroChange());
    }


    IEnumerator coroChange()
    {
        int index = 0;
       
        while(true)
        {
            // The modulo keeps the index in range when the list changes mid-cycle to a shorter
            // one.
            spRender.sprite = sprites[index % sprites.Count];

            index ++;
            if (index >= sprites.Count)
            {
                index = 0;
            }
            yield return new WaitForSeconds(stepSecond);
        }

    }


    // Update is called once per frame
    void Update()
    {

    }
}
