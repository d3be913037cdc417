/*
 * For any language other than English, swaps the mode button sprite for the lit or grey resource
 * that islight selects; under English the sprite already assigned stays.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultilingualModeButton : MonoBehaviour
{
    public bool islight = false;

    // Use this for initialization
    void Start()
    {
        if (ConfigManager.Instance.Language != LANGUAGETYPE.english)
        {
            Image img = gameObject.GetComponent<Image>();
            if (islight)
            {
                img.sprite = Resources.Load<Sprite>("newplayer_mode_light");
            }
            else
            {
                img.sprite = Resources.Load<Sprite>("newplayer_mode_grey");
            }
        }
    }
}
