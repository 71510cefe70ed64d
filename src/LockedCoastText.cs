using UnityEngine;
using UnityEngine.UI;
using GlobalStatsLib;

public class LockedCoastText : MonoBehaviour {

    public coastType ThisType;

	// Use this for initialization
	void Start () {
        GetComponent<Text>().text = GlobalStats.GetPrceForType(ThisType).ToString();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
