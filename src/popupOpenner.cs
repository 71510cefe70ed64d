/*
 * The attached button toggles ObjPOPUP; status reads and writes the object's activeSelf, so it
 * keeps no separate state.
 */
using UnityEngine;
using UnityEngine.UI;

public class popupOpenner : MonoBehaviour
{

    public GameObject ObjPOPUP;

    bool status { get { return ObjPOPUP.activeSelf; } set { ObjPOPUP.SetActive(value); } }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            status = !status;
        });
    }
}
