/*
 * Starts a level from a map place: an object named PlaceN sets the current level to 2N - 1 (Place3
 * gives 5), then loads MainLevel and switches to the play-level state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MapPlaceClick : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        int levelDelta = System.Convert.ToInt32(gameObject.name.Replace("Place", string.Empty));
        PlayerManager.Instance.currentPlayer.currentLevelID = levelDelta * 2 - 1;
        SceneManager.LoadScene("MainLevel");
        StateManager.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
    }
}
