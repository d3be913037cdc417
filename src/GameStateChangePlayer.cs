/*
 * Game state that shows the change-player dialog on entry and refreshes its player list box, hides
 * the dialog on exit, and does nothing per frame.
 */
using UnityEngine;

/// <summary>
/// Game state change player.
/// </summary>
public class GameStateChangePlayer : FSMGameState {
    public GameStateChangePlayer() {
        stateType = GAMESTATETYPE.GameStateChangePlayer;
    }

    public override void OnEnter() {
        UnitySingletonPersistent<UIManager>.Instance.dialogChangePlayer.SetActive (true);
        UnitySingletonPersistent<UIManager>.Instance.RefreshPlayerListbox ();
    }

    public override void OnExit() {
        UnitySingletonPersistent<UIManager>.Instance.dialogChangePlayer.SetActive (false);
    }

    public override void Update() {
    }
}
