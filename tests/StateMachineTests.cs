/*
 * Tests a game-state machine by registering logging states and reading back one shared log to
 * check the order of enter, exit and update calls. Each test builds a fresh system through
 * NewSystem and expects the first added state to become current without an enter call. The tests
 * cover changing states, pushing and popping saved states, and ignoring unknown, duplicate,
 * deleted or null-typed states.
 */
using System.Collections.Generic;
using Xunit;

public class StateMachineTests
{
	class LoggingState : FSMGameState
	{
		/// <summary>
		/// Shared by every state of one system, so entries from all states interleave in call
		/// order.
		/// </summary>
		readonly List<string> log;

		public LoggingState(GAMESTATETYPE type, List<string> log)
		{
			stateType = type;
			this.log = log;
		}

		public override void OnEnter() { log.Add("enter " + stateType); }
		public override void OnExit() { log.Add("exit " + stateType); }
		public override void Update() { log.Add("update " + stateType); }
	}

	/// <summary>
	/// States are added in argument order, which decides the current state.
	/// </summary>
	static FSMGameStateSystem NewSystem(List<string> log, params GAMESTATETYPE[] types)
	{
		FSMGameStateSystem sys = new FSMGameStateSystem();
		foreach (GAMESTATETYPE type in types) {
			sys.AddState(new LoggingState(type, log));
		}
		return sys;
	}

	[Fact]
	public void FirstStateIsCurrentWithoutEnterAndChangeExitsThenEnters()
	{
		List<string> log = new List<string>();
		FSMGameStateSystem sys = NewSystem(log, GAMESTATETYPE.GameStateMainMenu, GAMESTATETYPE.GameStateLogo);
		Assert.Equal(GAMESTATETYPE.GameStateMainMenu, sys.CurrentStateType);
		Assert.Empty(log);

		sys.ChangeState(GAMESTATETYPE.GameStateLogo);
		// The expected log shows the old state's exit before the new state's enter, with the
		// update going to the new state.
		sys.Update();
		Assert.Equal(new[] { "exit GameStateMainMenu", "enter GameStateLogo", "update GameStateLogo" }, log);
	}

	[Fact]
	public void UnknownOrDuplicateStatesChangeNothing()
	{
		List<string> log = new List<string>();
		FSMGameStateSystem sys = NewSystem(log, GAMESTATETYPE.GameStateMainMenu, GAMESTATETYPE.GameStateMap);
		FSMGameState first = sys.GetState(GAMESTATETYPE.GameStateMap);

		// Map is already registered and Options never is, so these three calls must leave the log
		// empty and keep the first Map instance.
		sys.AddState(new LoggingState(GAMESTATETYPE.GameStateMap, log));
		sys.ChangeState(GAMESTATETYPE.GameStateOptions);
		sys.PushState(GAMESTATETYPE.GameStateOptions);

		Assert.Same(first, sys.GetState(GAMESTATETYPE.GameStateMap));
		Assert.Equal(GAMESTATETYPE.GameStateMainMenu, sys.CurrentStateType);
		Assert.Empty(log);
		Assert.Throws<System.InvalidOperationException>(() => sys.PopState());
	}

	[Fact]
	public void PopReturnsToThePushedState()
	{
		List<string> log = new List<string>();
		FSMGameStateSystem sys = NewSystem(log, GAMESTATETYPE.GameStateMainMenu, GAMESTATETYPE.GameStateOptions,
			GAMESTATETYPE.GameStatePlayLevel);
		sys.ChangeState(GAMESTATETYPE.GameStatePlayLevel);
		sys.PushState();
		sys.ChangeState(GAMESTATETYPE.GameStateOptions);
		// The pops expect MainMenu on top of PlayLevel, so Options, current before this push, is
		// never restored.
		sys.PushState(GAMESTATETYPE.GameStateMainMenu);

		sys.PopState();
		Assert.Equal(GAMESTATETYPE.GameStateMainMenu, sys.CurrentStateType);
		sys.PopState();
		Assert.Equal(GAMESTATETYPE.GameStatePlayLevel, sys.CurrentStateType);
	}

	[Fact]
	public void DeleteRemovesAStateAndRefusesTheNullType()
	{
		List<string> log = new List<string>();
		FSMGameStateSystem sys = NewSystem(log, GAMESTATETYPE.GameStateMainMenu, GAMESTATETYPE.GameStateMap);
		// Deleting the null type must be refused without a throw; deleting Map leaves later
		// changes to it ignored.
		sys.DeleteState(GAMESTATETYPE.NullStateType);
		sys.DeleteState(GAMESTATETYPE.GameStateMap);

		Assert.Null(sys.GetState(GAMESTATETYPE.GameStateMap));
		sys.ChangeState(GAMESTATETYPE.GameStateMap);
		Assert.Equal(GAMESTATETYPE.GameStateMainMenu, sys.CurrentStateType);
	}
}
