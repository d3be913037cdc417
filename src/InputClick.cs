/*
 * On a click of the input field, switches PlayerManager to the trimmed typed name and refreshes
 * the player list shown by UIManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputClick : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        InputField tmp = gameObject.GetComponent<InputField>();
        string playerName = tmp.text.Trim();
        PlayerManager.Instance.ChangePlayer(playerName, true);
        UIManager.Instance.RefreshPlayerListbox();
    }
}
