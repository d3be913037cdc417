/*
 * Game state that shows the confirm dialog and fills its Text child from the UI manager's stored
 * confirm string, so callers must set that string before changing to this state; exit hides the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game state confirm.
/// </summary>
public class GameStateConfirm : FSMGameState {
    public GameStateConfirm() {
        stateType = GAMESTATETYPE.GameStateConfirm;
    }

    public override void OnEnter() {
        UnitySingletonPersistent<UIManager>.Instance.dialogConfirm.SetActive (true);
        Text text = UnitySingletonPersistent<UIManager>.Instance.dialogConfirm.transform.Find ("Text").GetComponent<Text> ();
        text.text = UnitySingletonPersistent<UIManager>.Instance.strConfirmText;
    }

    public override void OnExit() {
        UnitySingletonPersistent<UIManager>.Instance.dialogConfirm.SetActive (false);
    }

    public override void Update() {
    }
}
