/*
 * For any language other than English, swaps the button sprite for a loaded resource and greys it
 * to 220; the three hint buttons keep their image type, and every other button becomes Sliced.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultilingualButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (ConfigManager.Instance.Language != LANGUAGETYPE.english)
        {
            Image img = gameObject.GetComponent<Image>();
            img.sprite = Resources.Load<Sprite>("mainmenu_bt_continue2");
            if (gameObject.name != "ButtonLevelSuperHint" &&
                gameObject.name != "ButtonLevelHint" &&
                gameObject.name != "DifferButtonHint")
            {
                img.type = Image.Type.Sliced;
            }
            Color textColor = new Color32(220, 220, 220, 255);
            img.color = textColor;
        }
    }
}
