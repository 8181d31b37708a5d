/*
 * A Button that stores characterNumber in NextLevelName.character before loading a level or
 * switching screen.
 */
using UnityEngine;

public class CharacterButton : Button
{
  public int characterNumber;

  public override void LoadLevel()
  {
    NextLevelName.character = characterNumber;
    base.LoadLevel();
  }

  public override void LoadInSameScene()
  {
    NextLevelName.character = characterNumber;
    base.LoadInSameScene();
  }
}
