using UnityEngine;

/// <summary>
/// The scene's own clips. AudioPlayer's Start reads soundTrack, so a scene creates this before
/// AudioPlayer.
/// </summary>
public class SceneSounds : MonoBehaviour
{
    public static SceneSounds instance;

    public AudioClip soundTrack;
    public AudioClip applause;
    public AudioClip burpSound;
    public AudioClip placeObject;

    void Start()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
