using System.Collections.Generic;
using UnityEngine;
using GlobalStatsLib;


public class RandomizerImage : MonoBehaviour {

    public List<Sprite> spList;

    // Use this for initialization
    void Start ()
    {

    }
    private void OnEnable()
    {
        GetComponent<SpriteRenderer>().sprite = spList.RandomElement();
    }
    // Update is called once per frame
    void Update () {
		
	}
}
