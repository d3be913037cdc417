using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * The base class of fsm state. everystate inherit from it.
 */
public abstract class FSMGameState {

    // the pointer of state system
    public FSMGameStateSystem fsmSys;

    // the type of gameState
    protected GAMESTATETYPE stateType;

    // the constructor
    protected FSMGameState() {
    }

    /// <summary>
    /// Gets the type of the state.
    /// </summary>
    /// <value>The type of the state.</value>
    public GAMESTATETYPE StateType {
        get {
            return stateType;
        }
    }
    /// <summary>
    /// Raises the enter event.
    /// </summary>
    public virtual void OnEnter() {
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    public abstract void Update();

    /// <summary>
    /// Raises the exit event.
    /// </summary>
    public virtual void OnExit() {
    }
}

/// <summary>
/// The finite state manager. Manage all fsm game states.
/// </summary>
public class FSMGameStateSystem {

    /// <summary>
    /// The list of states will be managed by state system.
    /// </summary>
    List<FSMGameState> states;

    // the stack of game states
    Stack<GAMESTATETYPE> gameStateStack;

    // current state type.
    private GAMESTATETYPE currentStateType;
    // current state.
    private FSMGameState currentState;

    /// <summary>
    /// Initializes a new instance of the <see cref="FSMGameStateSystem"/> class.
    /// </summary>
    public FSMGameStateSystem() {
        // initializing the states list
        states = new List<FSMGameState>();
        // init game state stack
        gameStateStack = new Stack<GAMESTATETYPE>();
    }

    // current game state type
    public GAMESTATETYPE CurrentStateType {
        get {
            return currentStateType;
        }
    }
    // current game state
    public FSMGameState CurrentState {
        get {
            return currentState;
        }
    }

    /// <summary>
    /// Adds a state into state list. Considering how to add/delete states freely from the list runtime.
    /// </summary>
    /// <param name="_state">_state.</param>
    public void AddState(FSMGameState _state) {

        // if nothing in the list
        if (states.Count == 0) {
            // The first state added becomes current without OnEnter being called.
            states.Add(_state);
            _state.fsmSys = this;
            currentState = _state;
            currentStateType = _state.StateType;
            return;
        }

        // Check if the state has already exist.
        foreach (FSMGameState itState in states) {
            // State types are unique; a duplicate is logged and ignored, and the first one stays.
            if (itState.StateType == _state.StateType) {
                Debug.LogError("FSM ERROR: Impossible to add state " + _state.StateType + " because state has already been added");
                return;
            }
        }

        // Add state
        _state.fsmSys = this;
        states.Add(_state);
    }

    /// <summary>
    /// Deletes a state from state list.
    /// </summary>
    /// <param name="_stateType">_state type.</param>
    public void DeleteState(GAMESTATETYPE _stateType) {
        
        // GAMESTATETYPE.NullStateType is the null type. can be used in some situations
        if (_stateType == GAMESTATETYPE.NullStateType) {
            Debug.LogError("FSM ERROR: NullStateID is not allowed for a real state");
            return;
        }

        foreach (FSMGameState itState in states) {
            // if find state
            if (itState.StateType == _stateType) {
                // delete it is simple, just remove it from the list
                states.Remove(itState);
                return;
            }
        }
        // give some info if the type of the state is not exist
        Debug.LogError("FSM ERROR: Impossible to delete state " + _stateType + ". It was not on the list of states");
    }

    /// <summary>
    /// Changes current state to target game state type.
    /// </summary>
    /// <param name="_stateType">_state type.</param>
    public void ChangeState(GAMESTATETYPE _stateType) {
        // find _stateType at states
        foreach (FSMGameState _itState in states) {
            if (_itState.StateType == _stateType) {

                // do the needed operation when state changed
                currentState.OnExit();
                currentStateType = _stateType;
                currentState = _itState;
                currentState.OnEnter();
                return;
            }
        }

        // An unknown type leaves the current state unchanged.
        Debug.LogError(_stateType + " does not exist.");
    }

    /// <summary>
    /// push the current state type to stack.
    /// </summary>
	public void PushState() {
        // Pushes the current type without checking it, unlike the overload below.
        gameStateStack.Push(currentStateType);
    }

    /// <summary>
    /// Pushes the state.
    /// </summary>
    /// <param name="_gameStateType">_game state type.</param>
    public void PushState(GAMESTATETYPE _gameStateType) {
        // push the _gameStateType to the stack
        foreach (FSMGameState _itState in states) {
            if (_itState.StateType == _gameStateType) {
                gameStateStack.Push(_gameStateType);
                return;
            }
        }

        Debug.LogError(_gameStateType + "does not exist. Can not push to stack.");
    }

    /// <summary>
    /// Pops the state from the stack, then change current state to it.
    /// </summary>
    public void PopState() {
        // Popping an empty stack throws InvalidOperationException.
        GAMESTATETYPE _gameType = gameStateStack.Pop();
        ChangeState(_gameType);
    }


    /// <summary>
    /// Gets the state by state type.
    /// </summary>
    /// <returns>The state by state type.</returns>
    /// <param name="_stateType">_state type.</param>
    public FSMGameState GetState(GAMESTATETYPE _stateType) {
        foreach (FSMGameState itState in states) {
            if (itState.StateType == _stateType) {
                return itState;
            }
        }

        // not found, return null for the special case.
        return null;
    }

    /// <summary>
    /// Update this instance.
    /// equals to this.CurrentState.Update()
    /// </summary>
    public void Update() {
        // Throws if no state has been added, because currentState is still null.
        this.CurrentState.Update();
    }
}

/// <summary>
/// State manager.
/// </summary>
public class StateManager : UnitySingletonPersistent<StateManager> {
    // define state system
	private FSMGameStateSystem fsmGameStateSys;

    /// <summary>
    /// Init this instance.
    /// </summary>
    public void Init() {
    }


    // Use this for initialization
    void Start() {
        // init state system
        fsmGameStateSys = new FSMGameStateSystem();
        // add states
        fsmGameStateSys.AddState(new GameStateMainMenu());
        // MainMenu, added first, is current without OnEnter, so the ChangeState to Logo below
        // calls MainMenu.OnExit first.
        fsmGameStateSys.AddState(new GameStateChangePlayer());
        fsmGameStateSys.AddState(new GameStateNewPlayer());
        fsmGameStateSys.AddState(new GameStatePlayLevel());
        fsmGameStateSys.AddState(new GameStateOptions());
        fsmGameStateSys.AddState(new GameStateGiftShop());
        fsmGameStateSys.AddState(new GameStateConfirm());
        fsmGameStateSys.AddState(new GameStateShowMessage());
        fsmGameStateSys.AddState(new GameStateLogo());
        fsmGameStateSys.AddState(new GameStateMap());
        fsmGameStateSys.AddState(new GameStateThankYou());
        fsmGameStateSys.AddState(new GameStateTutorial());

        // change current state to logo
        fsmGameStateSys.ChangeState(GAMESTATETYPE.GameStateLogo);     
    }

    /// <summary>
    /// Gets the game state system.
    /// </summary>
    /// <returns>The game state system.</returns>
    public FSMGameStateSystem GetGameStateSystem() {
        return fsmGameStateSys;
    }
	
	// Update is called once per frame
	void Update () {
        // Start sets up fsmGameStateSys before the first Update, so it is never null here.
        fsmGameStateSys.Update();
	}

}
