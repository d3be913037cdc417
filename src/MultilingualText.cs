/*
 * Fills the Text from the language table by key, turning literal backslash-r-backslash-n sequences
 * into real newlines.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultilingualText : MonoBehaviour
{
    public string key = string.Empty;

    // Use this for initialization
    void Start()
    {
        Text text = gameObject.GetComponent<Text>();
        text.text = LanguageManager.Instance.GetValue(key).Replace(@"\r\n", System.Environment.NewLine);
    }
}
