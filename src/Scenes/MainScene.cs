using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The "Main" scene: the camera, the persistent managers and the persistent UI canvas.
/// The canvas ("Canvas", tagged TagUICanvas, with DontDestroy) sits at the screen centre (683, 384), so its
/// children's local positions are pixel offsets from the centre. Its dialogs, all inactive at first
/// (UIManager field: object name, children):
///   dialogLogo: DialogLogo (Image)
///   dialogLoading: DialogLoading / LoadingBar (filled Image)
///   dialogMainMenu: DialogMainMenu / Title, PlayerName, ButtonMainMenuContinue, ButtonMainMenuChangePlayer,
///     ButtonMainMenuOptions, ButtonMainMenuGiftShop, ButtonMainMenuQuit
///   dialogNewPlayer: DialogNewPlayer / InputField, ButtonCasualMode, ButtonChallengeMode, ButtonNewPlayerOk
///   dialogChangePlayer: DialogChangePlayer / Player1..Player8 (Image, InputField, InputClick),
///     ButtonChangePlayerOk, ButtonChangePlayerNew, ButtonChangePlayerDelete
///   dialogOptions: DialogOptions / SliderMusic, SliderSound, ToggleFullScreen, ToggleCustomCursor (PointerUp), ButtonOptionsBack
///   dialogGift: DialogGiftShop / TextCoins, TextGift1..15, Gift1..15, ButtonBuy1..15, ButtonGiftShopBack
///   dialogConfirm: DialogConfirm / Text, ButtonConfirmOk, ButtonConfirmCancel
///   dialogMessage: DialogMessage / Text, ButtonMessageOk
///   dialogTutorial: DialogTutorial / Text, ButtonTutorialOk
///   dialogThankYou: DialogThankYou / ThankYouDialog/Text, ButtonThankYouOk
///   dialogLevelComplete: DialogLevelComplete / Text, ButtonLevelCompleteOk
///   dialogPopMenu: DialogPopMenu / ButtonPopMenuResume, ButtonPopMenuOptions, ButtonPopMenuMainmenu
///   dialogMap: DialogMap / Arrow1..30, Place1..30 (MapPlaceClick), ButtonMapMenu
///   dialogMainLevelPanel: MainLevelPanel / TextCoins, TopBox/TopBoxText, ButtonItem1..6 (ButtonItem, child Text),
///     Cat1..3, ButtonLevelHint, ButtonLevelSuperHint (filled Image, ButtonRecharge), ButtonLevelMenu, ButtonLevelGiftShop
///   dialogDifferLevelPanel: DifferLevelPanel / LevelPanel/ TimePanel/TextTimer, Description, DifferButtonMenu,
///     DifferButtonHint (filled Image, ButtonRecharge), DifferButtonSkip, DifferButtonContinue
///   dialogPuzzleLevelPanel: PuzzleLevelPanel / TimePanel/TextTimer, Description, PuzzleButtonMenu, PuzzleButtonSkip,
///     PuzzleButtonContinue
/// Button labels are children named "Label" (Text with MultilingualText).
/// </summary>
public static class MainScene
{
	public static void Register()
	{
		SceneManager.RegisterScene("Main", Build);
	}

	static void Build()
	{
		SceneKit.MakeCamera();
		SceneKit.Make("StateManager", null, 0, 0, typeof(StateManager));
		BuildSound();
		UIManager ui = SceneKit.Make("UIManager", null, 0, 0, typeof(UIManager)).GetComponent<UIManager>();
		ui.spriteCasualGray = Resources.Load<Sprite>("newplayer_casual_grey");
		ui.spriteCasualLight = Resources.Load<Sprite>("newplayer_casual_light");
		ui.spriteChallengeGray = Resources.Load<Sprite>("newplayer_challenge_grey");
		ui.spriteChallengeLight = Resources.Load<Sprite>("newplayer_challenge_light");
		ui.cursorTexture = new Texture2D(32, 32);
		ui.cursorTexture.name = "cursor";

		GameObject canvas = SceneKit.Make("Canvas", null, 683, 384, typeof(DontDestroy));
		canvas.tag = "TagUICanvas";
		Transform c = canvas.transform;

		ui.dialogLogo = Dialog("DialogLogo", c);
		ui.dialogLoading = Dialog("DialogLoading", c);
		SceneKit.MakeImage("LoadingBar", ui.dialogLoading.transform, 0, -250, "loading_bar").type = Image.Type.Filled;

		ui.dialogMainMenu = Dialog("DialogMainMenu", c);
		Transform t = ui.dialogMainMenu.transform;
		SceneKit.MakeImage("Title", t, 0, 200, "mainmenu_title");
		SceneKit.MakeText("PlayerName", t, 0, 80, null);
		string[] menu = { "Continue", "ChangePlayer", "Options", "GiftShop", "Quit" };
		for (int i = 0; i < menu.Length; i++) {
			MenuButton("ButtonMainMenu" + menu[i], t, 0, 0 - i * 70, "bt_mainmenu_" + menu[i].ToLower());
		}

		ui.dialogNewPlayer = Dialog("DialogNewPlayer", c);
		t = ui.dialogNewPlayer.transform;
		SceneKit.MakeText("Title", t, 0, 150, "newplayer_title");
		SceneKit.Make("InputField", t, 0, 80, typeof(Image), typeof(InputField));
		LabelButton("ButtonCasualMode", t, -150, -20, "bt_casual").AddComponent<MultilingualModeButton>().islight = true;
		LabelButton("ButtonChallengeMode", t, 150, -20, "bt_challenge").AddComponent<MultilingualModeButton>();
		MenuButton("ButtonNewPlayerOk", t, 0, -150, "bt_ok");

		ui.dialogChangePlayer = Dialog("DialogChangePlayer", c);
		t = ui.dialogChangePlayer.transform;
		SceneKit.MakeText("Title", t, 0, 280, "changeplayer_title");
		for (int i = 1; i <= 8; i++) {
			SceneKit.MakeImage("Player" + i, t, 0, 260 - i * 50, "changeplayer_slot", typeof(InputField), typeof(InputClick));
		}
		MenuButton("ButtonChangePlayerOk", t, -200, -220, "bt_ok");
		MenuButton("ButtonChangePlayerNew", t, 0, -220, "bt_new");
		MenuButton("ButtonChangePlayerDelete", t, 200, -220, "bt_delete");

		ui.dialogOptions = Dialog("DialogOptions", c);
		t = ui.dialogOptions.transform;
		SceneKit.MakeText("Title", t, 0, 200, "options_title");
		string[] options = { "Music", "Sound", "FullScreen", "CustomCursor" };
		for (int i = 0; i < options.Length; i++) {
			SceneKit.MakeText("Text" + options[i], t, -200, 120 - i * 70, "options_" + options[i].ToLower());
			System.Type control = i < 2 ? typeof(Slider) : typeof(Toggle);
			SceneKit.Make((i < 2 ? "Slider" : "Toggle") + options[i], t, 100, 120 - i * 70, typeof(Image), control, typeof(PointerUp));
		}
		ui.sliderMusic = t.Find("SliderMusic").GetComponent<Slider>();
		ui.sliderSound = t.Find("SliderSound").GetComponent<Slider>();
		ui.toggleFullScreen = t.Find("ToggleFullScreen").GetComponent<Toggle>();
		ui.toggleCustomCursor = t.Find("ToggleCustomCursor").GetComponent<Toggle>();
		MenuButton("ButtonOptionsBack", t, 0, -200, "bt_back");

		ui.dialogGift = Dialog("DialogGiftShop", c);
		t = ui.dialogGift.transform;
		SceneKit.MakeText("Title", t, 0, 320, "giftshop_title");
		SceneKit.MakeText("TextCoins", t, 400, 320, null);
		for (int i = 1; i <= 15; i++) {
			float x = -400 + (i - 1) % 5 * 200, y = 200 - (i - 1) / 5 * 170;
			SceneKit.MakeImage("Gift" + i, t, x, y, "gift" + i);
			SceneKit.MakeText("TextGift" + i, t, x, y - 60, null);
			LabelButton("ButtonBuy" + i, t, x, y - 100, "bt_buy");
		}
		MenuButton("ButtonGiftShopBack", t, 0, -330, "bt_back");

		ui.dialogConfirm = Dialog("DialogConfirm", c);
		SceneKit.MakeText("Text", ui.dialogConfirm.transform, 0, 50, null);
		MenuButton("ButtonConfirmOk", ui.dialogConfirm.transform, -120, -80, "bt_ok");
		MenuButton("ButtonConfirmCancel", ui.dialogConfirm.transform, 120, -80, "bt_cancel");

		ui.dialogMessage = Dialog("DialogMessage", c);
		SceneKit.MakeText("Text", ui.dialogMessage.transform, 0, 50, null);
		MenuButton("ButtonMessageOk", ui.dialogMessage.transform, 0, -80, "bt_ok");

		ui.dialogTutorial = Dialog("DialogTutorial", c);
		SceneKit.MakeText("Text", ui.dialogTutorial.transform, 0, 50, null);
		MenuButton("ButtonTutorialOk", ui.dialogTutorial.transform, 0, -80, "bt_ok");

		ui.dialogThankYou = Dialog("DialogThankYou", c);
		GameObject thankYou = SceneKit.MakeImage("ThankYouDialog", ui.dialogThankYou.transform, 0, 0, "thankyou_dialog").gameObject;
		// A plain text: a MultilingualText would overwrite, at its first Start, the survey text that
		// GameStateThankYou.OnEnter writes as the dialog opens.
		SceneKit.MakeText("Text", thankYou.transform, 0, 50, null).text = "Thank you for playing!";
		MenuButton("ButtonThankYouOk", ui.dialogThankYou.transform, 0, -150, "bt_ok");

		ui.dialogLevelComplete = Dialog("DialogLevelComplete", c);
		SceneKit.MakeText("Title", ui.dialogLevelComplete.transform, 0, 150, "levelcomplete_title");
		SceneKit.MakeText("Text", ui.dialogLevelComplete.transform, 0, 30, null);
		MenuButton("ButtonLevelCompleteOk", ui.dialogLevelComplete.transform, 0, -150, "bt_ok");

		ui.dialogPopMenu = Dialog("DialogPopMenu", c);
		MenuButton("ButtonPopMenuResume", ui.dialogPopMenu.transform, 0, 80, "bt_resume");
		MenuButton("ButtonPopMenuOptions", ui.dialogPopMenu.transform, 0, 0, "bt_options");
		MenuButton("ButtonPopMenuMainmenu", ui.dialogPopMenu.transform, 0, -80, "bt_mainmenu");

		ui.dialogMap = Dialog("DialogMap", c);
		t = ui.dialogMap.transform;
		for (int i = 1; i <= 30; i++) {
			float x = -500 + (i - 1) % 6 * 200, y = 250 - (i - 1) / 6 * 120;
			SceneKit.MakeImage("Arrow" + i, t, x, y + 45, "map_arrow");
			SceneKit.MakeImage("Place" + i, t, x, y, "map_place" + i, typeof(MapPlaceClick));
		}
		MenuButton("ButtonMapMenu", t, 600, -340, "bt_menu");

		ui.dialogMainLevelPanel = Dialog("MainLevelPanel", c);
		t = ui.dialogMainLevelPanel.transform;
		SceneKit.MakeText("TextCoins", t, 600, 340, null);
		GameObject topBox = SceneKit.MakeImage("TopBox", t, 0, 350, "level_topbox").gameObject;
		SceneKit.MakeText("TopBoxText", topBox.transform, 0, 0, null);
		for (int i = 1; i <= 6; i++) {
			GameObject item = SceneKit.MakeImage("ButtonItem" + i, t, -450 + (i - 1) % 3 * 220, -300 - (i - 1) / 3 * 50, "level_item", typeof(ButtonItem)).gameObject;
			SceneKit.MakeText("Text", item.transform, 0, 0, null);
		}
		for (int i = 1; i <= 3; i++) {
			SceneKit.MakeImage("Cat" + i, t, 250 + i * 50, -300, "level_cat");
		}
		HintButton("ButtonLevelHint", t, 450, -320);
		HintButton("ButtonLevelSuperHint", t, 550, -320);
		MenuButton("ButtonLevelMenu", t, -600, -340, "bt_menu");
		MenuButton("ButtonLevelGiftShop", t, -600, 340, "bt_giftshop");

		ui.dialogDifferLevelPanel = Dialog("DifferLevelPanel", c);
		t = SceneKit.Make("LevelPanel", ui.dialogDifferLevelPanel.transform, 0, 0).transform;
		PuzzlePanel(t, "Differ");
		HintButton("DifferButtonHint", t, 450, -340);

		ui.dialogPuzzleLevelPanel = Dialog("PuzzleLevelPanel", c);
		PuzzlePanel(ui.dialogPuzzleLevelPanel.transform, "Puzzle");

		foreach (Transform dialog in c) {
			dialog.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The sound manager with one AudioSource object per sound, each with its placeholder clip; music loops.
	/// </summary>
	static void BuildSound()
	{
		SoundManager sound = SceneKit.Make("SoundManager", null, 0, 0, typeof(SoundManager)).GetComponent<SoundManager>();
		Transform t = sound.transform;
		sound.uiButtonClick = Source("ui_button_click", t, false);
		sound.uiItemFound = Source("ui_item_found", t, false);
		sound.uiButtonHover = Source("ui_button_hover", t, false);
		sound.uiCatFound = Source("ui_cat_found", t, false);
		sound.uiLevelComplete = Source("ui_level_complete", t, false);
		sound.uiPieceRotate = Source("ui_piece_rotate", t, false);
		sound.uiPutDown = Source("ui_put_down", t, false);
		sound.uiOpenPair = Source("ui_open_pair", t, false);
		sound.uiMatch3Pop = Source("ui_match3_pop", t, false);
		sound.ambience = Source("ambience", t, true);
		sound.musicTitle = Source("music_title", t, true);
		sound.music3 = Source("music_3", t, true);
		sound.musicPacific = Source("music_pacific", t, true);
		sound.musicKids = Source("music_kids", t, true);
	}

	static AudioSource Source(string clip, Transform parent, bool loop)
	{
		AudioSource source = SceneKit.Make(clip, parent, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>(clip);
		source.loop = loop;
		return source;
	}

	static GameObject Dialog(string name, Transform canvas)
	{
		return SceneKit.MakeImage(name, canvas, 0, 0, name).gameObject;
	}

	/// <summary>
	/// A button (ButtonClick, ButtonHover) with a "Label" text child filled from the strings file.
	/// </summary>
	static GameObject LabelButton(string name, Transform parent, float x, float y, string key)
	{
		GameObject go = SceneKit.MakeButton(name, parent, x, y);
		SceneKit.MakeText("Label", go.transform, 0, 0, key);
		return go;
	}

	static GameObject MenuButton(string name, Transform parent, float x, float y, string key)
	{
		GameObject go = LabelButton(name, parent, x, y, key);
		go.AddComponent<MultilingualButton>();
		return go;
	}

	static void HintButton(string name, Transform parent, float x, float y)
	{
		GameObject go = MenuButton(name, parent, x, y, name == "ButtonLevelSuperHint" ? "bt_superhint" : "bt_hint");
		go.GetComponent<Image>().type = Image.Type.Filled;
		go.AddComponent<ButtonRecharge>().img = go.GetComponent<Image>();
	}

	/// <summary>
	/// The children shared by the differ and puzzle panels: timer, description, Menu, Skip, Continue.
	/// </summary>
	static void PuzzlePanel(Transform t, string prefix)
	{
		GameObject timePanel = SceneKit.MakeImage("TimePanel", t, 600, 330, "level_timepanel").gameObject;
		SceneKit.MakeText("TextTimer", timePanel.transform, 0, 0, null);
		SceneKit.MakeText("Description", t, 0, 350, null);
		MenuButton(prefix + "ButtonMenu", t, -600, -340, "bt_menu");
		MenuButton(prefix + "ButtonSkip", t, 600, -260, "bt_skip");
		MenuButton(prefix + "ButtonContinue", t, 600, -340, "bt_continue");
	}
}
