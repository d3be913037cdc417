/*
 * Tints a UI button image on pointer hover and plays a hover sound, and returns it to white when
 * the pointer leaves or the left mouse button is pressed. A Filled image below full fill, as
 * during a ButtonRecharge cooldown, gets neither the tint nor the sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Image buttonImg;
    private Color colorNormal, colorHover;

    // Use this for initialization
    void Start()
    {
        if (buttonImg == null)
        {
            buttonImg = gameObject.GetComponent<Image>();
        }
        colorNormal = Color.white;
        // Full red with green and blue at 223/255 gives a light tint over the white normal colour.
        colorHover = new Color(255 / 255f, 223 / 255f, 223 / 255f);
    }

    // Update is called once per frame
    void Update()
    {
        MouseDown();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (buttonImg == null)
        {
            buttonImg = gameObject.GetComponent<Image>();
        }

        if (buttonImg.type == Image.Type.Filled)
        {
            if (buttonImg.fillAmount < 1.0f)
            {
                return;
            }
        }
        buttonImg.color = colorHover;
        SoundManager.Instance.PlayButtonHover();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (buttonImg == null)
        {
            buttonImg = gameObject.GetComponent<Image>();
        }
        buttonImg.color = colorNormal;
    }

    public void MouseDown()
    {
        // This runs every frame from Update, so any left-button press resets the colour, whether
        // it lands on this button or elsewhere.
        if (Input.GetMouseButtonDown(0))
        {
            buttonImg.color = colorNormal;
        }
    }
}
