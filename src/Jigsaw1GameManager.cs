/*
 * Runs a drag-and-drop jigsaw minigame. Start first finds the shared puzzle UI, then loads the two
 * piece prefabs, maps the player's current level to one of five layouts, and loads that layout's
 * sprites and piece positions from Resources. For each entry it spawns a fixed gray slot and a
 * color piece scattered at random, and the two are paired by their shared id. Each unpaused frame
 * until cleared, Update handles mouse dragging, counts down the skip timer and checks whether
 * every gray slot is filled. Dropping a color piece near its gray partner hides both and marks the
 * slot filled, and LevelComplete then switches the UI to the continue button.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class Jigsaw1GameManager : MonoBehaviour {
	/// <summary>
	/// Set only by LevelComplete and never reset in this class, so once true, Update stops handling
	/// input, the timer and the completion check.
	/// </summary>
	bool isCleared;
	/// <summary>
	/// Becomes true when the countdown reaches zero; ProcessSkip then stops counting and leaves the
	/// skip button shown.
	/// </summary>
	private bool isShowSkip;

	/// <summary>
	/// Must be assigned in the inspector; CreateLevel puts the level background on it, and
	/// CreatePieces uses its sprite bounds to place every piece.
	/// </summary>
	public GameObject backgroundObject;
	/// <summary>
	/// Both prefab fields are overwritten by LoadPrefab from Resources, so values set in the
	/// inspector are replaced at Start.
	/// </summary>
	public GameObject prefabGrayPiece;
	public GameObject prefabColorPiece;
	/// <summary>
	/// InitUI replaces these UI fields with children found under the UIManager's puzzle panel.
	/// </summary>
	public GameObject UIDescription;
	public GameObject UIButtonMenu;
	public GameObject UIButtonSkip;
	public GameObject UIButtonContinue;
	public GameObject UITimePanel;
	public GameObject UIPopMenu;
	public GameObject UIOptions;
	public Text textTimer;

	/// <summary>
	/// Color piece being dragged, or null when nothing is held; MouseMove moves it only while this
	/// is set.
	/// </summary>
	private Jigsaw1ColorPiece currentColorPiece;
	/// <summary>
	/// Gray slot whose id matches the held color piece, found once at mouse down and compared with
	/// it at mouse up.
	/// </summary>
	private Jigsaw1GrayPiece currentGrayPiece;
	/// <summary>
	/// Every gray slot spawned for the current layout; CheckLevelComplete scans it each frame and
	/// FindGrayPieceByID searches it.
	/// </summary>
	private List<Jigsaw1GrayPiece> grayPiecesList;

	/// <summary>
	/// Offset from the cursor's world point to the piece's position at grab time, so the piece
	/// keeps its grip point instead of jumping to the cursor.
	/// </summary>
	private float MouseBlockOffsetX;
	private float MouseBlockOffsetY;

	/// <summary>
	/// Sprites are reloaded per layout by LoadSprite; ChangPieceSprite picks among the 40 gray and
	/// 40 color fields by piece id.
	/// </summary>
	public Sprite SpriteBackground;
	//----------------gray piece-------
	public Sprite SpriteGrayPiece1;
	public Sprite SpriteGrayPiece2;
	public Sprite SpriteGrayPiece3;
	public Sprite SpriteGrayPiece4;
	public Sprite SpriteGrayPiece5;
	public Sprite SpriteGrayPiece6;
	public Sprite SpriteGrayPiece7;
	public Sprite SpriteGrayPiece8;
	public Sprite SpriteGrayPiece9;
	public Sprite SpriteGrayPiece10;
	public Sprite SpriteGrayPiece11;
	public Sprite SpriteGrayPiece12;
	public Sprite SpriteGrayPiece13;
	public Sprite SpriteGrayPiece14;
	public Sprite SpriteGrayPiece15;
	public Sprite SpriteGrayPiece16;
	public Sprite SpriteGrayPiece17;
	public Sprite SpriteGrayPiece18;
	public Sprite SpriteGrayPiece19;
	public Sprite SpriteGrayPiece20;
	public Sprite SpriteGrayPiece21;
	public Sprite SpriteGrayPiece22;
	public Sprite SpriteGrayPiece23;
	public Sprite SpriteGrayPiece24;
	public Sprite SpriteGrayPiece25;
	public Sprite SpriteGrayPiece26;
	public Sprite SpriteGrayPiece27;
	public Sprite SpriteGrayPiece28;
	public Sprite SpriteGrayPiece29;
	public Sprite SpriteGrayPiece30;
	public Sprite SpriteGrayPiece31;
	public Sprite SpriteGrayPiece32;
	public Sprite SpriteGrayPiece33;
	public Sprite SpriteGrayPiece34;
	public Sprite SpriteGrayPiece35;
	public Sprite SpriteGrayPiece36;
	public Sprite SpriteGrayPiece37;
	public Sprite SpriteGrayPiece38;
	public Sprite SpriteGrayPiece39;
	public Sprite SpriteGrayPiece40;

	public Sprite SpriteColorPiece1;
	public Sprite SpriteColorPiece2;
	public Sprite SpriteColorPiece3;
	public Sprite SpriteColorPiece4;
	public Sprite SpriteColorPiece5;
	public Sprite SpriteColorPiece6;
	public Sprite SpriteColorPiece7;
	public Sprite SpriteColorPiece8;
	public Sprite SpriteColorPiece9;
	public Sprite SpriteColorPiece10;
	public Sprite SpriteColorPiece11;
	public Sprite SpriteColorPiece12;
	public Sprite SpriteColorPiece13;
	public Sprite SpriteColorPiece14;
	public Sprite SpriteColorPiece15;
	public Sprite SpriteColorPiece16;
	public Sprite SpriteColorPiece17;
	public Sprite SpriteColorPiece18;
	public Sprite SpriteColorPiece19;
	public Sprite SpriteColorPiece20;
	public Sprite SpriteColorPiece21;
	public Sprite SpriteColorPiece22;
	public Sprite SpriteColorPiece23;
	public Sprite SpriteColorPiece24;
	public Sprite SpriteColorPiece25;
	public Sprite SpriteColorPiece26;
	public Sprite SpriteColorPiece27;
	public Sprite SpriteColorPiece28;
	public Sprite SpriteColorPiece29;
	public Sprite SpriteColorPiece30;
	public Sprite SpriteColorPiece31;
	public Sprite SpriteColorPiece32;
	public Sprite SpriteColorPiece33;
	public Sprite SpriteColorPiece34;
	public Sprite SpriteColorPiece35;
	public Sprite SpriteColorPiece36;
	public Sprite SpriteColorPiece37;
	public Sprite SpriteColorPiece38;
	public Sprite SpriteColorPiece39;
	public Sprite SpriteColorPiece40;

	/// <summary>
	/// Replaced in InitUI by the configured skip time before the first countdown step.
	/// </summary>
	private float timeLeft = 30f;

	// Use this for initialization
	void Start () {
		// The list must exist before CreatePieces fills it and before Update reads it.
		grayPiecesList = new List<Jigsaw1GrayPiece>();
		
		// LoadPrefab has to run before CreateLevel, because CreatePieces instantiates both
		// prefabs.
		InitUI ();
		LoadPrefab ();
		CreateLevel ();
	}

	// Update is called once per frame
	void Update () {
		// While paused the whole frame is skipped, so the skip countdown freezes too.
		if (UnitySingletonPersistent<LevelManager>.Instance.bPaused == true) return;
		
		// The completion check runs every frame after input; once LevelComplete sets isCleared,
		// this block no longer runs.
		if (isCleared == false) {
			UserInput();
			ProcessSkip();
			if (CheckLevelComplete () == true) {
				LevelComplete();
			}
		}
	}

	/// <summary>
	/// Activates the puzzle panel and looks up its children by path. A missing path makes Find
	/// return null, and the following GetComponent or gameObject access then throws. It shows the
	/// timer, description and menu button and hides continue and skip.
	/// </summary>
	public void InitUI(){
		isShowSkip = false;

		// Starting value of the countdown that ProcessSkip decreases each frame.
		timeLeft = UnitySingletonPersistent<ConfigManager>.Instance.GetSkipTime ();
		
		UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.SetActive (true);
		textTimer = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find ("TimePanel/TextTimer").GetComponent <Text>();
		UITimePanel = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find ("TimePanel").gameObject;
		UIDescription = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find ("Description").gameObject;
		UIButtonMenu = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find ("PuzzleButtonMenu").gameObject;
		UIButtonSkip = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find ("PuzzleButtonSkip").gameObject;
		UIButtonContinue = UnitySingletonPersistent<UIManager>.Instance.dialogPuzzleLevelPanel.transform.Find ("PuzzleButtonContinue").gameObject;
		
		// The text shows the rounded whole number, e.g. 29.6 displays as "30".
		textTimer.text = ((int)Mathf.Round (timeLeft)).ToString();
		
		UITimePanel.SetActive (true);
		UIDescription.SetActive (true);
		UIButtonContinue.SetActive (false);
		UIButtonMenu.SetActive (true);
		UIButtonSkip.SetActive (false);
		UIDescription.GetComponent <Text>().text = UnitySingletonPersistent<LanguageManager>.Instance.GetValue ("minigame_jigsaw1_desc");
	}

	/// <summary>
	/// Subtracts frame time until timeLeft reaches zero or below. At that point it hides the timer,
	/// shows the skip button and sets isShowSkip, so later calls return at once. For example, 30
	/// seconds at 60 frames per second takes about 1800 frames.
	/// </summary>
	public void ProcessSkip() {
		if (isShowSkip == true) return;
		
		timeLeft -= Time.deltaTime;
		
		if (timeLeft <= 0f) {
			isShowSkip = true;
			UITimePanel.SetActive (false);
			UIDescription.SetActive (true);
			UIButtonContinue.SetActive (false);
			UIButtonMenu.SetActive (true);
			UIButtonSkip.SetActive (true);
		}
		
		// Runs on the crossing frame too, but by then the time panel holding this text is already
		// hidden.
		textTimer.text = ((int)Mathf.Round (timeLeft)).ToString();
	}
	//****************************************
	//*load prefab
	//****************************************
	public void LoadPrefab(){
		// Resources.Load returns null for a missing asset, and Instantiate in CreatePieces would
		// then fail.
		prefabGrayPiece = Resources.Load ("PrefabGrayPiece") as GameObject;
		prefabColorPiece = Resources.Load ("PrefabColorPiece") as GameObject;
	}
	
	/// <summary>
	/// Maps the player's currentLevelID to a puzzle layout: 4→1, 20→2, 36→3, 52→4, 58→5. Any other
	/// id keeps layout 1. It also starts the music, unpauses the LevelManager, loads the sprites
	/// and spawns the pieces.
	/// </summary>
	public void CreateLevel(){
		//****************************************
		//*create level-
		int levelID = 1;
		//*Puzzle 1 id:4
		//*Puzzle 2 id:20
		//*Puzzle 3 id:36
		//*Puzzle 4 id:52
		//*Puzzle 5 id:58
		
		if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 4){levelID = 1;}
		else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 20){levelID = 2;}
		else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 36){levelID = 3;}
		else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 52){levelID = 4;}
		else if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 58){levelID = 5;} 

		// Levels 4, 36, 52 and 58 pass their own level id to MusicFadeIn, while level 20 and any
		// unlisted level use track 3.
		if((UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 4) || 
		   (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 36) ||
		   (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 52) ||
		   (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID == 58)){
			UnitySingletonPersistent<SoundManager>.Instance.MusicFadeIn (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentLevelID);
		}else{
			UnitySingletonPersistent<SoundManager>.Instance.MusicFadeIn (3);
		}
		
		// Clears the shared pause flag so Update starts processing this puzzle.
		UnitySingletonPersistent<LevelManager>.Instance.bPaused = false;
		
		//*Load images
		LoadSprite (levelID);
		
		//*create background
		backgroundObject.GetComponent<SpriteRenderer>().sprite = SpriteBackground;

		// Must follow LoadSprite, because ChangPieceSprite copies the sprite fields that
		// LoadSprite just filled.
		CreatePieces (levelID);
	}
	
	//****************************************
	//*Load images
	//****************************************
	public void LoadSprite(int levelID){
		// Resource names join "Level", the layout number and a suffix, e.g. layout 3 piece 7 loads
		// "Level3id7_gray" and "Level3id7_color". A missing asset leaves that field null.
		SpriteBackground = Resources.Load<Sprite> ("Level" + levelID.ToString () + "Background");
		
		//----------------gray piece
		SpriteGrayPiece1 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id1_gray");
		SpriteGrayPiece2 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id2_gray");
		SpriteGrayPiece3 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id3_gray");
		SpriteGrayPiece4 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id4_gray");
		SpriteGrayPiece5 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id5_gray");
		SpriteGrayPiece6 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id6_gray");
		SpriteGrayPiece7 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id7_gray");
		SpriteGrayPiece8 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id8_gray");
		SpriteGrayPiece9 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id9_gray");
		SpriteGrayPiece10 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id10_gray");
		SpriteGrayPiece11 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id11_gray");
		SpriteGrayPiece12 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id12_gray");
		SpriteGrayPiece13 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id13_gray");
		SpriteGrayPiece14 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id14_gray");
		SpriteGrayPiece15 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id15_gray");
		SpriteGrayPiece16 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id16_gray");
		SpriteGrayPiece17 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id17_gray");
		SpriteGrayPiece18 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id18_gray");
		SpriteGrayPiece19 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id19_gray");
		SpriteGrayPiece20 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id20_gray");
		SpriteGrayPiece21 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id21_gray");
		SpriteGrayPiece22 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id22_gray");
		SpriteGrayPiece23 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id23_gray");
		SpriteGrayPiece24 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id24_gray");
		SpriteGrayPiece25 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id25_gray");
		SpriteGrayPiece26 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id26_gray");
		SpriteGrayPiece27 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id27_gray");
		SpriteGrayPiece28 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id28_gray");
		SpriteGrayPiece29 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id29_gray");
		SpriteGrayPiece30 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id30_gray");
		SpriteGrayPiece31 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id31_gray");
		SpriteGrayPiece32 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id32_gray");
		SpriteGrayPiece33 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id33_gray");
		SpriteGrayPiece34 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id34_gray");
		SpriteGrayPiece35 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id35_gray");
		SpriteGrayPiece36 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id36_gray");
		SpriteGrayPiece37 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id37_gray");
		SpriteGrayPiece38 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id38_gray");
		SpriteGrayPiece39 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id39_gray");
		SpriteGrayPiece40 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id40_gray");
		//----------------color piece
		SpriteColorPiece1 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id1_color");
		SpriteColorPiece2 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id2_color");
		SpriteColorPiece3 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id3_color");
		SpriteColorPiece4 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id4_color");
		SpriteColorPiece5 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id5_color");
		SpriteColorPiece6 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id6_color");
		SpriteColorPiece7 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id7_color");
		SpriteColorPiece8 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id8_color");
		SpriteColorPiece9 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id9_color");
		SpriteColorPiece10 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id10_color");
		SpriteColorPiece11 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id11_color");
		SpriteColorPiece12 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id12_color");
		SpriteColorPiece13 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id13_color");
		SpriteColorPiece14 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id14_color");
		SpriteColorPiece15 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id15_color");
		SpriteColorPiece16 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id16_color");
		SpriteColorPiece17 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id17_color");
		SpriteColorPiece18 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id18_color");
		SpriteColorPiece19 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id19_color");
		SpriteColorPiece20 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id20_color");
		SpriteColorPiece21 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id21_color");
		SpriteColorPiece22 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id22_color");
		SpriteColorPiece23 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id23_color");
		SpriteColorPiece24 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id24_color");
		SpriteColorPiece25 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id25_color");
		SpriteColorPiece26 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id26_color");
		SpriteColorPiece27 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id27_color");
		SpriteColorPiece28 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id28_color");
		SpriteColorPiece29 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id29_color");
		SpriteColorPiece30 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id30_color");
		SpriteColorPiece31 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id31_color");
		SpriteColorPiece32 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id32_color");
		SpriteColorPiece33 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id33_color");
		SpriteColorPiece34 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id34_color");
		SpriteColorPiece35 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id35_color");
		SpriteColorPiece36 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id36_color");
		SpriteColorPiece37 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id37_color");
		SpriteColorPiece38 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id38_color");
		SpriteColorPiece39 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id39_color");
		SpriteColorPiece40 = Resources.Load<Sprite> ("Level" + levelID.ToString () + "id40_color");
	}
	//****************************************
	//*Create pieces
	//****************************************
	public void CreatePieces(int levelID){
		//Read from txt
		List<PIECESTRUCE> pieceList = new List<PIECESTRUCE>();
		pieceList.Clear ();
		// ReadLevel appends one entry per "object" line of the layout file, in file order.
		ReadLevel (levelID, ref pieceList);
		
		//Create gray pieces list and position
		grayPiecesList.Clear ();
		
		GameObject pieceObject = null;
		Jigsaw1GrayPiece grayPiece;
		Jigsaw1ColorPiece colorPiece;
		
		float genX;
		float genY;
		
		// The background's world-space size converts layout coordinates to world positions and
		// limits where color pieces are scattered.
		SpriteRenderer backgroundSR = backgroundObject.GetComponent<SpriteRenderer> ();
		
		// Each layout entry yields one gray slot and one color piece that share the entry's id;
		// duplicate ids yield duplicate pairs.
		foreach (PIECESTRUCE piece in pieceList) {
			//--------------gray
			pieceObject = Instantiate (prefabGrayPiece) as GameObject;
			
			grayPiece = pieceObject.GetComponent<Jigsaw1GrayPiece>();
			// sr has to be set before ChangPieceSprite, which writes the sprite through it.
			grayPiece.sr = pieceObject.GetComponent<SpriteRenderer>();
			grayPiece.id = piece.id;
			ChangPieceSprite (grayPiece);
			
			// Layout x runs right and y runs down from the background's half-size corner. For
			// example, with bounds 20×12 and piece x=5, y=3, the slot goes to (5−10, 6−3) = (−5,
			// 3), the top-left corner if the background sits at the world origin.
			genX = piece.x - (backgroundSR.bounds.size.x / 2);
			genY = (backgroundSR.bounds.size.y / 2) - piece.y;
			
			grayPiece.transform.position = new Vector3 (genX, genY, 0);
			grayPiecesList.Add (grayPiece);
			
			//--------------color
			pieceObject = Instantiate (prefabColorPiece) as GameObject;
			
			colorPiece = pieceObject.GetComponent<Jigsaw1ColorPiece>();
			colorPiece.sr = pieceObject.GetComponent<SpriteRenderer>();
			colorPiece.id = piece.id;
			ChangPieceSprite (colorPiece);
			
			// Color pieces are placed uniformly within 65% of the background's half extents around
			// the origin. For example, a width of 20 gives x in [−6.5, 6.5].
			genX = (backgroundSR.bounds.size.x / 2) * 0.65f;
			genY = (backgroundSR.bounds.size.y / 2) * 0.65f;
			
			genX = UnityEngine.Random.Range (-1f * genX, genX);
			genY = UnityEngine.Random.Range (-1f * genY, genY);
			colorPiece.transform.position = new Vector3(genX, genY, 0);
			
			// Sizes the collider to the sprite so the MouseDown raycast can grab the piece
			// anywhere on its image; a null sprite would throw here.
			pieceObject.GetComponent<BoxCollider2D>().size = colorPiece.sr.sprite.bounds.size;
		}
	}
	//****************************************
	//*Change gray piece sprite
	//****************************************
	public void ChangPieceSprite(Jigsaw1GrayPiece piece){
		// Picks the gray sprite by id. An id outside 1–40 matches no branch, and the renderer
		// keeps the prefab's sprite.
		if (piece.id == 1){piece.sr.sprite = SpriteGrayPiece1;}
		else if (piece.id == 2){piece.sr.sprite = SpriteGrayPiece2;}
		else if (piece.id == 3){piece.sr.sprite = SpriteGrayPiece3;}
		else if (piece.id == 4){piece.sr.sprite = SpriteGrayPiece4;}
		else if (piece.id == 5){piece.sr.sprite = SpriteGrayPiece5;}
		else if (piece.id == 6){piece.sr.sprite = SpriteGrayPiece6;}
		else if (piece.id == 7){piece.sr.sprite = SpriteGrayPiece7;}
		else if (piece.id == 8){piece.sr.sprite = SpriteGrayPiece8;}
		else if (piece.id == 9){piece.sr.sprite = SpriteGrayPiece9;}
		else if (piece.id == 10){piece.sr.sprite = SpriteGrayPiece10;}
		else if (piece.id == 11){piece.sr.sprite = SpriteGrayPiece11;}
		else if (piece.id == 12){piece.sr.sprite = SpriteGrayPiece12;}
		else if (piece.id == 13){piece.sr.sprite = SpriteGrayPiece13;}
		else if (piece.id == 14){piece.sr.sprite = SpriteGrayPiece14;}
		else if (piece.id == 15){piece.sr.sprite = SpriteGrayPiece15;}
		else if (piece.id == 16){piece.sr.sprite = SpriteGrayPiece16;}
		else if (piece.id == 17){piece.sr.sprite = SpriteGrayPiece17;}
		else if (piece.id == 18){piece.sr.sprite = SpriteGrayPiece18;}
		else if (piece.id == 19){piece.sr.sprite = SpriteGrayPiece19;}
		else if (piece.id == 20){piece.sr.sprite = SpriteGrayPiece20;}
		else if (piece.id == 21){piece.sr.sprite = SpriteGrayPiece21;}
		else if (piece.id == 22){piece.sr.sprite = SpriteGrayPiece22;}
		else if (piece.id == 23){piece.sr.sprite = SpriteGrayPiece23;}
		else if (piece.id == 24){piece.sr.sprite = SpriteGrayPiece24;}
		else if (piece.id == 25){piece.sr.sprite = SpriteGrayPiece25;}
		else if (piece.id == 26){piece.sr.sprite = SpriteGrayPiece26;}
		else if (piece.id == 27){piece.sr.sprite = SpriteGrayPiece27;}
		else if (piece.id == 28){piece.sr.sprite = SpriteGrayPiece28;}
		else if (piece.id == 29){piece.sr.sprite = SpriteGrayPiece29;}
		else if (piece.id == 30){piece.sr.sprite = SpriteGrayPiece30;}
		else if (piece.id == 31){piece.sr.sprite = SpriteGrayPiece31;}
		else if (piece.id == 32){piece.sr.sprite = SpriteGrayPiece32;}
		else if (piece.id == 33){piece.sr.sprite = SpriteGrayPiece33;}
		else if (piece.id == 34){piece.sr.sprite = SpriteGrayPiece34;}
		else if (piece.id == 35){piece.sr.sprite = SpriteGrayPiece35;}
		else if (piece.id == 36){piece.sr.sprite = SpriteGrayPiece36;}
		else if (piece.id == 37){piece.sr.sprite = SpriteGrayPiece37;}
		else if (piece.id == 38){piece.sr.sprite = SpriteGrayPiece38;}
		else if (piece.id == 39){piece.sr.sprite = SpriteGrayPiece39;}
		else if (piece.id == 40){piece.sr.sprite = SpriteGrayPiece40;}
	}
	//****************************************
	//*Change color piece sprite
	//****************************************
	public void ChangPieceSprite(Jigsaw1ColorPiece piece){
		// Same mapping for color pieces. An id outside 1–40 leaves the prefab's sprite and
		// therefore sets the collider to that sprite's size.
		if (piece.id == 1){piece.sr.sprite = SpriteColorPiece1;}
		else if (piece.id == 2){piece.sr.sprite = SpriteColorPiece2;}
		else if (piece.id == 3){piece.sr.sprite = SpriteColorPiece3;}
		else if (piece.id == 4){piece.sr.sprite = SpriteColorPiece4;}
		else if (piece.id == 5){piece.sr.sprite = SpriteColorPiece5;}
		else if (piece.id == 6){piece.sr.sprite = SpriteColorPiece6;}
		else if (piece.id == 7){piece.sr.sprite = SpriteColorPiece7;}
		else if (piece.id == 8){piece.sr.sprite = SpriteColorPiece8;}
		else if (piece.id == 9){piece.sr.sprite = SpriteColorPiece9;}
		else if (piece.id == 10){piece.sr.sprite = SpriteColorPiece10;}
		else if (piece.id == 11){piece.sr.sprite = SpriteColorPiece11;}
		else if (piece.id == 12){piece.sr.sprite = SpriteColorPiece12;}
		else if (piece.id == 13){piece.sr.sprite = SpriteColorPiece13;}
		else if (piece.id == 14){piece.sr.sprite = SpriteColorPiece14;}
		else if (piece.id == 15){piece.sr.sprite = SpriteColorPiece15;}
		else if (piece.id == 16){piece.sr.sprite = SpriteColorPiece16;}
		else if (piece.id == 17){piece.sr.sprite = SpriteColorPiece17;}
		else if (piece.id == 18){piece.sr.sprite = SpriteColorPiece18;}
		else if (piece.id == 19){piece.sr.sprite = SpriteColorPiece19;}
		else if (piece.id == 20){piece.sr.sprite = SpriteColorPiece20;}
		else if (piece.id == 21){piece.sr.sprite = SpriteColorPiece21;}
		else if (piece.id == 22){piece.sr.sprite = SpriteColorPiece22;}
		else if (piece.id == 23){piece.sr.sprite = SpriteColorPiece23;}
		else if (piece.id == 24){piece.sr.sprite = SpriteColorPiece24;}
		else if (piece.id == 25){piece.sr.sprite = SpriteColorPiece25;}
		else if (piece.id == 26){piece.sr.sprite = SpriteColorPiece26;}
		else if (piece.id == 27){piece.sr.sprite = SpriteColorPiece27;}
		else if (piece.id == 28){piece.sr.sprite = SpriteColorPiece28;}
		else if (piece.id == 29){piece.sr.sprite = SpriteColorPiece29;}
		else if (piece.id == 30){piece.sr.sprite = SpriteColorPiece30;}
		else if (piece.id == 31){piece.sr.sprite = SpriteColorPiece31;}
		else if (piece.id == 32){piece.sr.sprite = SpriteColorPiece32;}
		else if (piece.id == 33){piece.sr.sprite = SpriteColorPiece33;}
		else if (piece.id == 34){piece.sr.sprite = SpriteColorPiece34;}
		else if (piece.id == 35){piece.sr.sprite = SpriteColorPiece35;}
		else if (piece.id == 36){piece.sr.sprite = SpriteColorPiece36;}
		else if (piece.id == 37){piece.sr.sprite = SpriteColorPiece37;}
		else if (piece.id == 38){piece.sr.sprite = SpriteColorPiece38;}
		else if (piece.id == 39){piece.sr.sprite = SpriteColorPiece39;}
		else if (piece.id == 40){piece.sr.sprite = SpriteColorPiece40;}
	}
	
	//****************************************
	//*Read Level from file
	//****************************************
	public void ReadLevel(int levelID, ref List<PIECESTRUCE> pieceList)
	{
		// For example, layout 2 reads the text asset at "Level/Jigsaw1-level2" under Resources. If
		// it is missing, file is null and file.text throws.
		string fileName = "Level/Jigsaw1-level" + levelID.ToString();
		TextAsset file = (TextAsset)Resources.Load(fileName, typeof(TextAsset));
		
		// Splitting on every newline form gives one entry per line whether the file uses CRLF, CR
		// or LF. The empty pieces this leaves between "\r" and "\n" are skipped below.
		string[] newLine = new string[]{ Environment.NewLine, "\r\n", "\r", "\n" };
		string[] readText = file.text.Split(newLine, StringSplitOptions.None);
		
		foreach( string one in readText )
		{
			string item = one.Trim();
			if(item == string.Empty) { continue; }
			
			// Expected line shape is "object = id:3, x:1.5, y:2.0". Lines with another key before
			// '=' are ignored, and an "object" line without '=' throws on items[1].
			string[] items = item.Split(new Char[] { '=' });
			string itemValue = "";
			if(items[0].Trim() == "object")
			{
				PIECESTRUCE piece = new PIECESTRUCE();
				
				itemValue = items[1].Trim();
				// Fields may come in any order. Unknown keys are ignored, and a missing key leaves
				// that field at its default of 0.
				string[] subItems = itemValue.Split(new char[]{','});
				
				foreach(string subOne in subItems)
				{
					string[] subItem = subOne.Split(new char[]{':'});
					if(subItem[0].Trim() == "id")
					{
						// Convert throws FormatException on non-numeric text; x and y are parsed
						// with the current culture's number format.
						piece.id = Convert.ToInt32(subItem[1].Trim());
					}
					else if(subItem[0].Trim() == "x")
					{
						piece.x = Convert.ToSingle(subItem[1].Trim());
					}else if(subItem[0].Trim() == "y")
					{
						piece.y = Convert.ToSingle(subItem[1].Trim());
					}
				}
				
				// The entry is added even if id was absent, and then it takes the default id of 0.
				pieceList.Add (piece);
			}
		}
	}
	
	//****************************************
	//*user input
	//****************************************
	public void UserInput(){
		//key input to win
		if (UnitySingletonPersistent<ConfigManager>.Instance.isDebugMode == true || 
		    UnitySingletonPersistent<PlayerManager>.Instance.IsCheatUser()){
			// In debug mode or for a cheat user, releasing F12 completes the level at once.
			if (Input.GetKeyUp (KeyCode.F12)){
				LevelComplete ();
			}
		}
		
		// Order matters. On a press frame MouseDown grabs the piece and MouseMove moves it in the
		// same frame; on a release frame MouseUp clears the selection first, so MouseMove leaves
		// the dropped piece where it was.
		MouseDown ();
		MouseUp ();
		MouseMove ();
	}
	
	public void MouseDown(){
		if (Input.GetMouseButtonDown (0)) {
			Vector3 v3Pos = Input.mousePosition;
			// The 2D raycast starts at the ray origin's x and y and reaches 1 unit downward,
			// returning the first collider it meets there.
			Ray mouseRay = Camera.main.ScreenPointToRay (v3Pos);
			Vector3 v3Point = Camera.main.ScreenToWorldPoint(v3Pos);
			RaycastHit2D hit = Physics2D.Raycast (new Vector2 (mouseRay.origin.x, mouseRay.origin.y), Vector2.down, 1f);
			if (hit.collider) {
				currentColorPiece = hit.collider.GetComponent<Jigsaw1ColorPiece>();
				// The color piece's id selects its gray partner; with duplicate ids, the first
				// listed slot is used.
				currentGrayPiece = FindGrayPieceByID(currentColorPiece.id);
				
				// Stored as piece position minus cursor point; MouseMove adds it back to each new
				// cursor point.
				MouseBlockOffsetX = currentColorPiece.transform.position.x - v3Point.x;
				MouseBlockOffsetY = currentColorPiece.transform.position.y - v3Point.y;
			}
		}
		
	}
	
	public void MouseUp(){
		if (Input.GetMouseButtonUp (0) && currentColorPiece != null) {
			//Set color block position
			float setting = 225;
			float real = Vector3.SqrMagnitude(currentColorPiece.transform.position - currentGrayPiece.transform.position);
			if(real < setting){
				// Both objects are deactivated, so the filled pair can no longer be hit by the
				// raycast or grabbed again.
				currentGrayPiece.isFilled = true;
				currentGrayPiece.gameObject.SetActive(false);
				currentColorPiece.gameObject.SetActive(false);
				UnitySingletonPersistent<SoundManager>.Instance.PlayPutDown ();
			}
			
			// The selection is cleared on every release, even a miss, leaving a missed piece
			// wherever it was dropped.
			currentColorPiece = null;
			currentGrayPiece = null;
		}
	}
	
	/// <summary>
	/// While a piece is held it follows the cursor every frame, keeping the offset recorded at grab
	/// time.
	/// </summary>
	public void MouseMove(){
		if (currentColorPiece != null) {
			Vector3 v3Pos = Input.mousePosition;
			v3Pos = Camera.main.ScreenToWorldPoint(v3Pos);
			// ScreenToWorldPoint yields a point on the camera's plane; zeroing z keeps the piece
			// on the same plane as the slots, which the snap distance check relies on.
			v3Pos.z = 0;
			
			v3Pos.x = v3Pos.x + MouseBlockOffsetX;
			v3Pos.y = v3Pos.y + MouseBlockOffsetY;
			
			currentColorPiece.transform.position = v3Pos;
		}
	}
	
	/// <summary>
	/// Linear search returning the first slot with this id, or null when none matches.
	/// </summary>
	public Jigsaw1GrayPiece FindGrayPieceByID(int id){
		foreach (Jigsaw1GrayPiece piece in grayPiecesList) {
			if (piece.id == id) {
				return piece;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns false at the first unfilled slot. An empty list returns true, so a layout with no
	/// "object" lines completes on the first unpaused frame.
	/// </summary>
	public bool CheckLevelComplete(){
		foreach (Jigsaw1GrayPiece piece in grayPiecesList) {
			if (piece.isFilled == false){
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Reached from the completion check, the F12 shortcut or the skip button. Setting isCleared
	/// ends per-frame processing, and the UI changes to show only the continue button.
	/// </summary>
	public void LevelComplete(){
		
		UnitySingletonPersistent<SoundManager>.Instance.PlayLevelComplete ();
		
		isCleared = true;
		//show Win UI
		UITimePanel.SetActive (false);
		UIDescription.SetActive (false);
		UIButtonContinue.SetActive (true);
		UIButtonMenu.SetActive (false);
		UIButtonSkip.SetActive (false);
	}
	
	/// <summary>
	/// Pressing skip counts as completing the level and goes through the same path as a real win,
	/// including the completion sound.
	/// </summary>
	public void ButtonSkipClicked(){
		LevelComplete();
	}
}
