using UnityEngine;

/// <summary>
/// Screens that share one scene: only the screen object whose name is whichScreen shows.
/// </summary>
public class SceneDivider : MonoBehaviour
{
  public static string whichScreen = "Menu";
  public GameObject[] screens;

  void Update()
  {
    foreach (GameObject screen in screens)
    {
      bool show = screen.name.Equals(whichScreen);
      if (screen.activeSelf != show)
      {
        screen.SetActive(show);
      }
    }
  }
}
