/*
 * Game state that shows a sequence of splash logos, then a timed loading bar, then changes to the
 * main menu. On entry it loads up to ten publisher splash images from the streaming assets
 * branding folder, appends the developer logo, and sets the main menu title image for the current
 * language. Update branches on logoState: each logo stays on screen for the configured duration
 * before the next appears, and after the last one the loading bar fills over three seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;

public class GameStateLogo : FSMGameState {
	/// <summary>
	/// Logo while the splashes cycle, Loading once the bar is shown.
	/// </summary>
	private LogoState logoState;

	public float startTime;
	private Image loadingBarImage;

	private int logoIndex = 1;
	private Dictionary<int, Sprite> logoSpritesDict = new Dictionary<int, Sprite>();
	
	public GameStateLogo() {
		stateType = GAMESTATETYPE.GameStateLogo;
	}
	
	public override void OnEnter() {
        // Cleared on every entry because loading adds keys starting from 1 again, and
        // Dictionary.Add throws on a duplicate key.
        logoSpritesDict.Clear ();
		logoState = LogoState.Logo;
		logoIndex = 1;
		loadingBarImage = UnitySingletonPersistent<UIManager>.Instance.dialogLoading.transform.Find ("LoadingBar").GetComponent<Image> ();
		LoadPublisherLogo ();
        LoadGameLogo ();
        UnitySingletonPersistent<UIManager>.Instance.dialogLogo.SetActive (true);
		UnitySingletonPersistent<UIManager>.Instance.dialogLoading.SetActive (false);
        startTime = Time.time;
	}
	
	public override void OnExit() {
		UnitySingletonPersistent<UIManager>.Instance.dialogLogo.SetActive (false);
		UnitySingletonPersistent<UIManager>.Instance.dialogLoading.SetActive (false);
	}
	
	public override void Update() {
        if (logoState == LogoState.Logo) {
            ProcessLogoState ();
        }
        else if (logoState == LogoState.Loading) {
            ProcessLoadingState ();
        }
	}
	
	public void ProcessLogoState() {
        // With two publisher logos plus the developer logo there are three sprites, so the state
        // moves to loading once the third logo's duration has passed.
        if (Time.time - startTime > UnitySingletonPersistent<ConfigManager>.Instance.GetLogoDuration()) {
			// Test if can show other logo.
			if (logoIndex >= logoSpritesDict.Count) {
				// Change state to loading and show the loading bar.
                logoState = LogoState.Loading;
                StartLoadingScreen();
			}
			else {
				logoIndex++;
				UnitySingletonPersistent<UIManager>.Instance.dialogLogo.GetComponent<Image> ().sprite = logoSpritesDict [logoIndex];
                startTime = Time.time;
			}
        }
    }
	
	public void ProcessLoadingState() {
        float loadingDuration = 3;
        // For example, 1.5 s after the bar starts the fill is 0.5; the value is clamped to exactly
        // 1.0 so that the equality test below ends the state.
        float currentFillRate = (Time.time - startTime) / loadingDuration;

        if (currentFillRate >= 1.0f) {
            currentFillRate = 1.0f;
        }

        loadingBarImage.fillAmount = currentFillRate;
        
        if (currentFillRate == 1.0f) {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
        }
	}

    /// <summary>
    /// Starts the loading screen.
    /// </summary>
    public void StartLoadingScreen() {
        UnitySingletonPersistent<UIManager>.Instance.dialogLogo.SetActive (false);
        UnitySingletonPersistent<UIManager>.Instance.dialogLoading.SetActive (true);

        if (loadingBarImage == null) {
            loadingBarImage = UnitySingletonPersistent<UIManager>.Instance.dialogLoading.transform.Find ("LoadingBar").GetComponent<Image> ();
        }

        loadingBarImage.fillAmount = 0;
        startTime = Time.time;
    }

    /// <summary>
    /// Reads logo texture from disk.
    /// </summary>
    public void LoadPublisherLogo () {
		string logoPath = Application.streamingAssetsPath + "/branding/";

		int logoCount = 0;

	    // Support maximum 10 publisher logos
		for (int i = 1; i <= 10; i++) {
			// A .jpg is preferred; the .png is tried only when no .jpg exists, and any number with
			// neither file is skipped.
			string logoFilePath = logoPath + "splash" + i.ToString() + ".jpg";

			if (!File.Exists (logoFilePath)) {
				logoFilePath = logoPath + "splash" + i.ToString() + ".png";
			}
			
			if (!File.Exists (logoFilePath)) {
				continue;
			}

			byte[] bytes;
			// LoadImage replaces this starting size with the decoded image's size, so the sprite
			// rect below uses the image's own dimensions.
			Texture2D texture = new Texture2D(1366, 768);

			bytes = File.ReadAllBytes(logoFilePath);
			texture.LoadImage(bytes);
			Vector2 v2 = new Vector2(0.5f,0.5f);
			Sprite img = Sprite.Create(texture,new Rect(0,0,texture.width,texture.height),v2,1);

			// Keys count only the files that were loaded, so splash1 and splash3 become keys 1 and
			// 2 with no gap.
			logoCount++;
			logoSpritesDict.Add (logoCount, img);

        }

		// The developer logo always takes the next key after the publisher logos, so the sequence
		// has at least one sprite.
		LoadDeveloperLogo ();

		if (logoSpritesDict.Count > 0) {
			logoIndex = 1;
			UnitySingletonPersistent<UIManager>.Instance.dialogLogo.GetComponent<Image> ().sprite = logoSpritesDict [logoIndex];
		}
    }

	/// <summary>
	/// Developer logo.
	/// </summary>
	public void LoadDeveloperLogo () {
		string logoPath = Application.streamingAssetsPath + "/DeveloperLogo.jpg";

		byte[] bytes;
		Texture2D texture = new Texture2D(1366, 768);
		
		bytes = File.ReadAllBytes(logoPath);
		texture.LoadImage(bytes);
		Vector2 v2 = new Vector2(0.5f,0.5f);
		Sprite img = Sprite.Create(texture,new Rect(0,0,texture.width,texture.height),v2,1);

		logoSpritesDict.Add (logoSpritesDict.Count + 1, img);
	}

    /// <summary>
    /// Loads the game logo.
    /// </summary>
    public void LoadGameLogo() {
        string gameLogoPath = Application.streamingAssetsPath + "/Global/mainmenu_title_english.png";

        // For languages other than English, it looks for a localized title named after the
        // lowercased language enum name and falls back to the English file when that file is
        // absent.
        if (UnitySingletonPersistent<ConfigManager>.Instance.GetLanguage() != LANGUAGETYPE.english) {
            string localizedFilePath = Application.streamingAssetsPath + "/Localized/mainmenu_title_" +
                UnitySingletonPersistent<ConfigManager>.Instance.GetLanguage ().ToString ().ToLower () + ".png";
            if (File.Exists(localizedFilePath)) {
                gameLogoPath = localizedFilePath;
            }
        }

        byte[] bytes;
        Texture2D texture = new Texture2D(1118,302);

        bytes = File.ReadAllBytes(gameLogoPath);
        texture.LoadImage(bytes);
        Vector2 v2 = new Vector2(0.5f,0.5f);
        Sprite img = Sprite.Create(texture,new Rect(0,0,texture.width,texture.height),v2,1);

        UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.transform.Find("Title").GetComponent<Image>().sprite = img;
    }
}
