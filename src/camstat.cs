/*
 * The button switches the camera background object on or off. Each frame, the first Drink found
 * gets CamMat or NotCamMat to match rb.isEnable, and the icon shows Off while the camera plays.
 */
using UnityEngine;
using UnityEngine.UI;


public class camstat : MonoBehaviour
{

    public Image img;
    public Sprite On, Off;
    public rawBtn rb;
    public Material CamMat;
    public Material NotCamMat;
    private Drink drink;

	void Start()
	{
	    GetComponent<Button>().onClick.AddListener(()=>
	    {
	        // Activation follows isEnable rather than activeSelf, so while the camera is not yet
	        // playing a press turns the object on.
	        rb.gameObject.SetActive(!rb.isEnable);
	    });
	}

	// Update is called once per frame
	void Update () {
	   
        // Drink is looked up lazily, so material syncing begins the frame after one is found.
        if(drink == null) drink = FindObjectOfType<Drink>();
        else
        {
            if (rb.isEnable && drink.GetComponent<SpriteRenderer>().material != CamMat)
            {
                drink.GetComponent<SpriteRenderer>().material = CamMat;
            }
           
            if (!rb.isEnable && drink.GetComponent<SpriteRenderer>().material != NotCamMat)
            {
                drink.GetComponent<SpriteRenderer>().material = NotCamMat;
            }
        }
	    img.sprite = rb.isEnable ? Off : On;
	}
}
