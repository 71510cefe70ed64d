/*
 * An item tile that darkens on press and lightens on release. Assigning a sprite resizes the image
 * so it keeps its aspect ratio at the current height.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectItemButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Sprite sprite
    {
        get { return image.sprite; }
        set
        {
            image.sprite = value;
            if (image.sprite != null)
            {
                float imageRatio = image.sprite.rect.width / image.sprite.rect.height;
                // Example: a 200×100 sprite at height 80 gets width 160.
                image.rectTransform.sizeDelta = new Vector2(imageRatio * image.rectTransform.sizeDelta.y, image.rectTransform.sizeDelta.y);
            }
        }
    }

    public RectTransform tform;
    public Button button;
    public GameObject lockedImage;

    [SerializeField]
    private Image image;

    public void OnPointerDown(PointerEventData eventData)
    {
        // A 0.2 blend from gray toward white. With gray at 0.5, each channel is 0.6.
        lockedImage.GetComponent<Image>().color = Color.Lerp(Color.gray, Color.white, 0.2f);
        image.color = Color.Lerp(Color.gray, Color.white, 0.2f);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // A 0.2 blend from white toward gray, giving 0.9 per channel.
        lockedImage.GetComponent<Image>().color = Color.Lerp(Color.white, Color.gray, 0.2f);
        image.color = Color.Lerp(Color.white, Color.gray, 0.2f);
    }
}
