using UnityEngine;

/// <summary>
/// The menu's More Apps button: hidden until a more-apps page has given it its image.
/// </summary>
public class MoreAppsButton : Button
{
  public static bool needMoreAppsButton = false;

  public override void Update()
  {
    base.Update();
    if (renderer.enabled != needMoreAppsButton)
    {
      renderer.enabled = needMoreAppsButton;
      collider2D.enabled = needMoreAppsButton;
    }
  }
}
