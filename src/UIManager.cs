using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI manager to manage globle info of UI.
/// </summary>
public class UIManager : UnitySingletonPersistent<UIManager> {

    // the page of caller of a dialog
    public string dialogNewPlayerFrom;
    public string dialogOptionsFrom;
    public string dialogGiftShopFrom;
    public string dialogConfirmFrom;
    public string dialogPopMenuFrom;

    // the text of confirm dialog
    public string strConfirmText;

    // the text of message dialog
    public string messageText;

    // the text of tutorial dialog
    public string tutorialText;

    // the page of caller of a message dialog
	public string messageFrom;

	// textures
	public Texture2D cursorTexture;

    // reference dialog objects
    public GameObject dialogChangePlayer;
    public GameObject dialogNewPlayer;
    public GameObject dialogMainMenu;
    public GameObject dialogOptions;
    public GameObject dialogGift;
    public GameObject dialogPopMenu;
	public GameObject dialogMap;
	public GameObject dialogConfirm;
	public GameObject dialogMessage;
    public GameObject dialogTutorial;
	public GameObject dialogLogo;
	public GameObject dialogLoading;
    public GameObject dialogThankYou;
    public GameObject dialogLevelComplete;
    public GameObject dialogMainLevelPanel;
    public GameObject dialogDifferLevelPanel;
    public GameObject dialogPuzzleLevelPanel;

    // reference the image of casual/challenge games level
    public Sprite spriteCasualGray;
    public Sprite spriteCasualLight;
    public Sprite spriteChallengeGray;
    public Sprite spriteChallengeLight;

    // reference the slider on options dialog
    public Slider sliderMusic;
    public Slider sliderSound;

    // reference the toggle on options dialog
    public Toggle toggleFullScreen;
    public Toggle toggleCustomCursor;

    // the selected game mode from main menu
    public string selectedGameMode = "casual";

	// Use this for initialization
	void Start () {
		// setup cursor
		if (UnitySingletonPersistent<ConfigManager>.Instance.isCustomCursor == true) { // setup cursor as custom defined
			// Vector2.zero puts the cursor hotspot at the top-left corner of the texture.
			Cursor.SetCursor (UnitySingletonPersistent<UIManager>.Instance.cursorTexture, Vector2.zero, CursorMode.Auto);
		} else { // setup cursor as default
			Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
		}
	}

    /// <summary>
    /// Inits this instance.
    /// </summary>
    public void Init() {
    }
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Refreshs the player listbox for changing player dialog.
    /// </summary>
    public void RefreshPlayerListbox() {
        // get not focused color
        Color32 color = new Color32(255, 255, 255, 0);
        // get the focused color
        Color32 colorByPass = new Color32(255, 255, 255, 100);

        // 8 panels
        for (int i = 1; i < 9; i++) {
            // The dialog must have children named "Player1" to "Player8", each with an Image and
            // an InputField, or the lines below throw.
            Transform _playerListbox = dialogChangePlayer.transform.Find("Player" + i);
            Image _playerImage = _playerListbox.GetComponent<Image>();
            InputField _playerInput = _playerListbox.GetComponent<InputField>();

            // if username is not empty in the list
            if (i <= UnitySingletonPersistent<ConfigManager>.Instance.userList.Count) {
                // Slot i shows userList[i - 1]; users beyond the eighth are not shown.
                _playerInput.text = UnitySingletonPersistent<ConfigManager>.Instance.userList[i - 1].Trim();
            } else {
                _playerInput.text = string.Empty;
            }

            // set default color
            _playerImage.color = color;
            // set focused color
            if (_playerInput.text == UnitySingletonPersistent<PlayerManager>.Instance.playerName && UnitySingletonPersistent<PlayerManager>.Instance.playerName != string.Empty) {
                // The empty-name check stops blank slots from being highlighted when no player is
                // set.
                _playerImage.color = colorByPass;
            }
        }
    }
}
