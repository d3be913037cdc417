/*
 * Sets the current player's progress to 0 on entering level play, while exit and update do
 * nothing.
 */
using UnityEngine;

public class GameStatePlayLevel : FSMGameState
{
	public GameStatePlayLevel()
	{
		stateType = GAMESTATETYPE.GameStatePlayLevel;
	}
	
	public override void OnEnter()
	{
		UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentProgress = 0;
	}


	public override void OnExit()
	{
	}


	public override void Update()
	{
	}
}
