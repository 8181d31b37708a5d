using UnityEngine;

/// <summary>
/// The menu's shared clips: buttonPress is the sound of any button that has none of its own.
/// </summary>
public class MenuSounds : MonoBehaviour
{
  public static MenuSounds instance;

  public AudioClip buttonPress;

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
