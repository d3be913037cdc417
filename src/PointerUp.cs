/*
 * Applies option changes when the pointer is released on an options control. The component reads
 * its own object name to decide which slider or toggle it serves, and Start caches all four
 * controls from UIManager's options dialog. A slider release stores and applies the new volume,
 * then saves the config. A toggle release inverts the toggle's current state, saves it, and
 * applies the screen mode or cursor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PointerUp : MonoBehaviour, IPointerUpHandler
{
    private Slider sliderMusic;
    private Slider sliderSound;
    private Toggle toggleIsFullScreen;
    private Toggle toggleIsCustomCursor;

    // Use this for initialization
    void Start()
    {
        // Each control is found by child name under the options dialog, so renaming a child breaks
        // this lookup and every handler that reads that control.
        sliderMusic = UIManager.Instance.dialogOptions.transform.Find("SliderMusic").GetComponent<Slider>();
        sliderSound = UIManager.Instance.dialogOptions.transform.Find("SliderSound").GetComponent<Slider>();
        toggleIsFullScreen = UIManager.Instance.dialogOptions.transform.Find("ToggleFullScreen").GetComponent<Toggle>();
        toggleIsCustomCursor = UIManager.Instance.dialogOptions.transform.Find("ToggleCustomCursor").GetComponent<Toggle>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // The checks are separate ifs, but an object has only one name, so at most one branch
        // runs.
        if (gameObject.name == "SliderMusic")
        {
            MusicSliderRelease();
        }
        if (gameObject.name == "SliderSound")
        {
            SoundSliderRelease();
        }
        if (gameObject.name == "ToggleFullScreen" && eventData.hovered.Contains(gameObject))
        {
            IsFullScreenToggleClick();
        }
        if (gameObject.name == "ToggleCustomCursor" && eventData.hovered.Contains(gameObject))
        {
            IsCustomCursorToggleClick();
        }
    }

    public void MusicSliderRelease()
    {
        // This is an exact float comparison, so releasing the slider with its value unchanged
        // saves nothing.
        if (sliderMusic.value != ConfigManager.Instance.musicVolume)
        {
            ConfigManager.Instance.musicVolume = sliderMusic.value;
            SoundManager.Instance.SetMusicVolume(ConfigManager.Instance.musicVolume);
            ConfigManager.Instance.SaveConfigData();
        }
    }

    public void SoundSliderRelease()
    {
        if (sliderSound.value != ConfigManager.Instance.soundVolume)
        {
            ConfigManager.Instance.soundVolume = sliderSound.value;
            SoundManager.Instance.SetSoundVolume(ConfigManager.Instance.soundVolume);
            ConfigManager.Instance.SaveConfigData();
        }
        // The click sound plays after any new volume has been applied, so it sounds at the new
        // level, and it plays even when the value is unchanged.
        SoundManager.Instance.PlayButtonClick();
    }

    public void IsFullScreenToggleClick()
    {
        // The toggle has not flipped yet when pointer-up fires, so the new setting is the inverse
        // of isOn. A release off the toggle brings no click and is not handed on here.
        ConfigManager.Instance.isFullScreen = !toggleIsFullScreen.isOn;
        ConfigManager.Instance.SaveConfigData();
        // ChangeResolution is passed the newly stored full-screen setting.
        if (ConfigManager.Instance.isFullScreen)
        {
            ConfigManager.Instance.ChangeResolution(true);
        }
        else
        {
            ConfigManager.Instance.ChangeResolution(false);
        }
    }

    public void IsCustomCursorToggleClick()
    {
        // The new setting is inverted from isOn, the same way as for the full-screen toggle.
        ConfigManager.Instance.isCustomCursor = !toggleIsCustomCursor.isOn;
        ConfigManager.Instance.SaveConfigData();
        if (ConfigManager.Instance.isCustomCursor)
        {
            // Vector2.zero puts the cursor hotspot at the texture's top-left corner, and passing
            // null restores the system cursor.
            Cursor.SetCursor(UIManager.Instance.cursorTexture, Vector2.zero, CursorMode.Auto);
        }
        else
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }
}
