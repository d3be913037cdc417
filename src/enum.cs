/// <summary>
/// Enumerations naming block shapes, candy kinds and moves, board and game states, object groups,
/// languages, colours, platforms and pair-game steps; none sets explicit values, so each numbers
/// its members from zero in declared order.
/// </summary>
public enum BLOCKTYPE
{
  None,
  Horizon1,
  Horizon2,
  Corner,
  L1,
  L2,
  Z1,
  Z2,
  Retangle,
  Cross,
}

/// <summary>
/// Movement or lifecycle state of a candy, from fixed through the four directional moves to
/// dropping and dead.
/// </summary>
public enum CANDYMOVE
{
  None,
  Fixed,
  MoveUp,
  MoveDown,
  MoveLeft,
  MoveRight,
  Drop,
  Dead
}

public enum CANDYTYPE
{
  None,
  CandyRabbit,
  CandyDog,
  CandySnail,
  CandyFish,
  CandyPegion,
}

/// <summary>
/// Whether a checker cell holds a candy, is empty or is busy animating.
/// </summary>
public enum CHECKERSTATE
{
  Candy,
  Empty,
  Animated,
}

public enum GAMESTATETYPE
{
	NullStateType,
	GameStateMainMenu,
	GameStateChangePlayer,
	GameStateNewPlayer,
    GameStatePlayLevel,
	GameStateOptions,
	GameStatePopMenu,
	GameStateGiftShop,
	GameStateConfirm,
	GameStateShowMessage,
	GameStateLogo,
	GameStateMap,	
	GameStateThankYou,	
	GameStateTutorial,
}

public enum GROUPNAME
{
  Null,
  Pooled,
  Scened,
  Animating
}

public enum HiddenObjectState
{
    NotInList,
    InList,
    Founded
}

/// <summary>
/// Values are implicit integers, so inserting or reordering members changes the number behind every
/// later language.
/// </summary>
public enum LANGUAGETYPE
{
	english,
	schinese,
	tchinese,
	japanese,
	spanish,
	danish,
	german,
	french,
	italian,
	dutch,
	portuguese,
	swedish,
	russian,
	hungarian,
	koreana,
	finnish,
}

public enum LevelState
{
    InLevel,
    LevelComplete,
}

public enum LogoState
{
  Logo,
  Loading
}

public enum MYCOLOR
{
  None,
  Red,
  Yellow,
  Green,
  Blue,
  White
}

public enum OBJECTTYPE
{
  NONE,
  CANDY,
  WHITEEXPLODE,
  BLUEEXPLODE,
  MYFLYPARTICLE
}
public enum PLATFORM
{
	PC,
	MAC,
    LINUX,
}

/// <summary>
/// Steps of a pair-matching round, from waiting for input through opening two items and revealing
/// them to closing them.
/// </summary>
public enum PairGameState
{
    WaitForInput,
    Item1Open,
    Item2Open,
    RevealForUser,
    ItemsClose
}

public enum ROPECOLOR
{
  None,
  RopeGreen,
  RopeRed,
}
