using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// SoundManager is a singleton class what manages all effects and music in the game.
/// </summary>
public class SoundManager : UnitySingletonPersistent<SoundManager> {

    /// <summary>
    /// Starting at zero means a pop requested in the first 0.2 seconds of game time is skipped.
    /// </summary>
    private float popLastTime = 0;

    public AudioSource uiButtonClick;
    public AudioSource uiItemFound;
    public AudioSource uiButtonHover;
    public AudioSource uiCatFound;
    public AudioSource uiLevelComplete;
    public AudioSource uiPieceRotate;
    public AudioSource uiPutDown;
    public AudioSource uiOpenPair;
    public AudioSource uiMatch3Pop;
    public AudioSource ambience;

    public AudioSource musicTitle;
    public AudioSource music3;
    public AudioSource musicPacific;
    public AudioSource musicKids;    
    public MusicExt musicExtTitle = new MusicExt();
    public MusicExt musicExt3 = new MusicExt();
    public MusicExt musicExtPacific = new MusicExt();
    public MusicExt musicExtKids = new MusicExt();
    private MusicExt currentMusic;

	// Use this for initialization
	void Start () {
        // set the sliders position related to configManager
        SetMusicVolume(UnitySingletonPersistent<ConfigManager>.Instance.musicVolume);
        SetSoundVolume(UnitySingletonPersistent<ConfigManager>.Instance.soundVolume);

        // Each MusicExt must be linked to its AudioSource here before MusicFadeIn runs, because
        // the fades read _music.music.
        musicExtTitle.music = musicTitle;
        musicExt3.music = music3;
        musicExtPacific.music = musicPacific;
        musicExtKids.music = musicKids;

	}
	
	// Update is called once per frame
	void Update () {

	}
        
    /// <summary>
    /// Sets the music volume.
    /// </summary>
    /// <param name="_volume">the value of volume (0 - 1).</param>
    public void SetMusicVolume(float _volume) {
        // Music sources ignore AudioListener.volume, so SetSoundVolume scales only effects and the
        // music sliders stay independent.
        musicTitle.ignoreListenerVolume = true;
        musicTitle.volume = _volume;
        music3.ignoreListenerVolume = true;
        music3.volume = _volume;
        musicPacific.ignoreListenerVolume = true;
        musicPacific.volume = _volume;
        musicKids.ignoreListenerVolume = true;
        musicKids.volume = _volume;
    }

    /// <summary>
    /// Sets the sound volume.
    /// </summary>
    /// <param name="_volume">_volume.</param>
    public void SetSoundVolume(float _volume) {
        // The listener volume is global, so it also scales every cloned effect source.
        AudioListener.volume = _volume;
    }

    /// <summary>
    /// Plays the ambience.
    /// </summary>
    /// <param name="levelID">Level id.</param>
    public void PlayAmbience(int levelID) {
        // Looks up a clip named "ambience" plus the level id under a Resources folder, for example
        // "ambience7" for level 7.
        AudioClip aud = (AudioClip)Resources.Load<AudioClip>("ambience" + levelID);
        ambience.clip = aud;
        ambience.Play();
    }

    /// <summary>
    /// Stops all ambience.
    /// </summary>
    public void StopAllAmbience() {
        ambience.Stop();
    }

    /// <summary>
    /// Plays the button click.
    /// </summary>
    public void PlayButtonClick() {
        PlayAudio(uiButtonClick);
    }
        
    /// <summary>
    /// Plays the button hover.
    /// </summary>
    public void PlayButtonHover() {
        PlayAudio(uiButtonHover);
    }


    /// <summary>
    /// Plays the item found.
    /// </summary>
    public void PlayItemFound() {
        PlayAudio(uiItemFound);
    }

    /// <summary>
    /// Plays the cat found.
    /// </summary>
    public void PlayCatFound() {
        PlayAudio(uiCatFound);
    }

    /// <summary>
    /// Plays the level complete.
    /// </summary>
    public void PlayLevelComplete() {
        PlayAudio(uiLevelComplete);
    }

    /// <summary>
    /// Plays the piece rotate.
    /// </summary>
    public void PlayPieceRotate() {
        PlayAudio(uiPieceRotate);
    }

    /// <summary>
    /// Plays the put down.
    /// </summary>
    public void PlayPutDown() {
        PlayAudio(uiPutDown);
    }


    /// <summary>
    /// Plays the open pair.
    /// </summary>
    public void PlayOpenPair() {
        PlayAudio(uiOpenPair);
    }

    /// <summary>
    /// Plays the match3 pop.
    /// </summary>
    public void PlayMatch3Pop() {
        // play pop audio every 200ms to avoid the accumulating of the sound
        if (Time.time - popLastTime > 0.2f) {
            popLastTime = Time.time;
            PlayAudio(uiMatch3Pop);
        }
    }

    /// <summary>
    /// Plays the audio.
    /// </summary>
    /// <param name="_as">_as.</param>
    private void PlayAudio(AudioSource _as){
        // if audio is null
        if (null == _as) {
            return;
        }

        // if the audio is playing, will clone a new audio source for playing
        if (_as.isPlaying) {
            // A busy source is cloned so the same effect can overlap itself instead of restarting;
            // the clone is a separate GameObject.
            AudioSource _clone = Instantiate(_as);
            _clone.Play();
            // The coroutine is started by its name string, so renaming waitToDestroy stops the
            // clones from being destroyed, with no compile error.
            StartCoroutine("waitToDestroy", _clone);
        }
        else {
            _as.Play();
        }
    }


    /// <summary>
    /// Plays the audio at position.
    /// </summary>
    /// <param name="_as">_as.</param>
    /// <param name="_position">_position.</param>
    private void PlayAudioAtPosition(AudioSource _as, Vector3 _position) {
        // if audio is null
        if (null == _as) {
            return;
        }

        // if the audio is playing, will clone a new audio source for playing
        if (_as.isPlaying) {
            AudioSource _clone = Instantiate(_as);
            _clone.transform.position = _position;
            _clone.transform.SetParent(Camera.main.transform);
            _clone.Play();
            StartCoroutine("waitToDestroy", _clone);
        } else {
            _as.transform.position = _position;
            _as.transform.SetParent(Camera.main.transform);
            _as.Play();
        }
    }

    /// <summary>
    /// waits to destroy the source.
    /// </summary>
    /// <returns>The to destroy.</returns>
    /// <param name="_audioClone">_audio clone.</param>
    private IEnumerator waitToDestroy(AudioSource _audioClone) {
        // The clone lives for one clip length; the source needs a clip assigned, or clip.length
        // fails.
        yield return new WaitForSeconds(_audioClone.clip.length);
        Destroy(_audioClone.gameObject);
    }

    /// <summary>
    /// Musics the fade in.
    /// </summary>
    public void MusicFadeIn(int levelID) {
        MusicExt _musicExt = null;
        // Level 0 is the title, level 42 uses the kids track, four levels use the Pacific track,
        // and every other level shares music3.
        if (levelID == 0) {
            _musicExt = musicExtTitle;
        } else if (levelID == 42) {
            _musicExt = musicExtKids;
        } else if (levelID == 4 || levelID == 36 || levelID == 52 || levelID == 58) {
            _musicExt = musicExtPacific;
        } else {
            _musicExt = musicExt3;
        }

        // if it is the same music and the music is playing and not fading out, do nothing
        if (_musicExt == currentMusic && currentMusic.music.isPlaying && !currentMusic.isFadeOut) {
            return;
        }

        // if is another music fade out previous music
        if (_musicExt != currentMusic && currentMusic != null && currentMusic.music.isPlaying) {
            // The fade-out and the fade-in run at the same time and both last 1 second, so the two
            // tracks crossfade.
            StartCoroutine(_FadeOut(currentMusic, 1.0f));
        }

        // fade in the new music
        StartCoroutine(_FadeIn(_musicExt, 1.0f));
        // currentMusic is set as soon as the fade starts, not when it ends, so a second call
        // during the fade already sees the new track.
        currentMusic = _musicExt;
    }

    /// <summary>
    /// Musics the fade out.
    /// </summary>
    public void MusicFadeOut() {
        // fade out the current music
        if (currentMusic != null && currentMusic.music.isPlaying) {
            StartCoroutine(_FadeOut(currentMusic, 1.0f));
        }
    }

    /// <summary>
    /// Audios the listener fade out.
    /// </summary>
    public void AudioListenerFadeOut(float _fadeTime) {
        StartCoroutine(_SoundVolumeFadeOut(_fadeTime));
    }
        
    /// <summary>
    /// _s the volume fade out.
    /// </summary>
    /// <returns>The volume fade out.</returns>
    private IEnumerator _SoundVolumeFadeOut(float _fadeTime) {
        float startVolume = UnitySingletonPersistent<ConfigManager>.Instance.soundVolume;

        while (AudioListener.volume > 0) {
            // The step is based on the configured sound volume, so the fade takes about _fadeTime
            // no matter the start; for example 0.8 over 2 s drops 0.4 each second.
            AudioListener.volume -= startVolume * Time.deltaTime / _fadeTime;
            yield return null;
        }

        // avoid to set negative volume
        if (AudioListener.volume <= 0) {
            // The last frame's step usually overshoots below zero.
            AudioListener.volume = 0;
        }
    }

    /// <summary>
    /// fade out.
    /// </summary>
    /// <param name="_music">_music.</param>
    /// <param name="_fadeTime">_fade time.</param>
    private IEnumerator _FadeOut(MusicExt _music, float _fadeTime) {
        float startVolume = _music.music.volume;

        _music.isFadeIn = false;
        _music.isFadeOut = true;
        // Checking isFadeOut lets a later _FadeIn on the same track cancel this fade part way.
        while (_music.music.volume > 0 && _music.isFadeOut) {
            _music.music.volume -= startVolume * Time.deltaTime / _fadeTime;
            yield return null;
        }

        _music.isFadeOut = false;
        if (_music.music.volume <= 0) {
            _music.music.Stop();
            // The volume is put back after Stop so the next Play of this source is not silent; a
            // cancelled fade skips this and keeps its partly faded volume.
            _music.music.volume = startVolume;
        }
    }

    /// <summary>
    /// fade in.
    /// </summary>
    /// <param name="_music">_music.</param>
    /// <param name="_fadeTime">_fade time.</param>
    private IEnumerator _FadeIn(MusicExt _music, float _fadeTime) {
        _music.isFadeOut = false;
        _music.isFadeIn = true;
        // The fade always starts from silence, even if the track was audible.
        _music.music.volume = 0;
        _music.music.Play();

        // The target is read from ConfigManager every frame, so moving the slider during a fade
        // changes where it stops.
        while (_music.music.volume < UnitySingletonPersistent<ConfigManager>.Instance.musicVolume && _music.isFadeIn) {
            _music.music.volume += UnitySingletonPersistent<ConfigManager>.Instance.musicVolume * Time.deltaTime / _fadeTime;
            yield return null;
        }

        _music.isFadeIn = false;
        if (_music.music.volume >= UnitySingletonPersistent<ConfigManager>.Instance.musicVolume) {
            // Clamps the overshoot from the last frame's step.
            _music.music.volume = UnitySingletonPersistent<ConfigManager>.Instance.musicVolume;
        }
    }
}
