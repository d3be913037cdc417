using UnityEngine;

/// <summary>
/// A music track and whether a fade in or out is running on it, so a new fade can stop the other.
/// </summary>
public class MusicExt
{
    public AudioSource music;
    public bool isFadeIn = false;
    public bool isFadeOut = false;
}
