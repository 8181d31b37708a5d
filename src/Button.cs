/*
 * A pressable sprite button driven by the touch system through TouchableInterface. MouseDown plays
 * a click, flags InAirChecker as touching UI and shrinks the button with a HOTween tween. MouseUp
 * tweens it back; if the press started here and the release lands inside its collider, it locks
 * every button in allButtons and marks itself pressed. Update then waits until none of those
 * buttons are tweening, unless checkForOtherTweenings is off. After that, OnPressEnd logs
 * analytics and either drives the buttons out first or re-enables them and loads a level or
 * switches screen in the current scene.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Touch))]
public class Button : MonoBehaviour, TouchableInterface
{
  /// <summary>
  /// Private, so every button shrinks and restores over half a second whatever the inspector shows.
  /// </summary>
  private float onMouseDownAnimationDuration = 0.5f;
  public Vector3 onMouseDownSize = new Vector3(0.8f, 0.8f, 0.8f);
  public Vector3 normalSize = new Vector3(1, 1, 1);

  public bool pressable = true;
  /// <summary>
  /// Set by MouseDown and cleared by MouseExit, so dragging off and then releasing does not press.
  /// </summary>
  bool onButtonNow;

  public AudioClip buttonPress;
  /// <summary>
  /// When false, any MouseUp after a MouseDown counts as a press without testing the release point.
  /// </summary>
  public bool needToCheckForCollider = true;//need in order to have more type of buttons
  bool firstUpdate = true;


  public GameObject buttonObject;
  public DriveInMenuObjects driveInMenuComp;

  bool pressed = false;
  public bool needToDriveOutButtons = false;
  /// <summary>
  /// This button is locked and unlocked with the group only if it is in this list itself.
  /// </summary>
  public List<Button> allButtons = new List<Button>();

  public bool needToSendAnalytics = false;
  public List<string> analyticsKeys = new List<string>();
  public List<string> analyticsKeysValues = new List<string>();
  public string analyticsEventId = "";

  public bool changeScene = true;

  bool drivingOutButtonsNow = false;
  public string levelName;
  public bool needToGoToLoadingScreen;

  public bool checkForOtherTweenings = true;

  #region InputCallback
  public void MouseOver(Vector3 InputPosition)
  {

  }

  public virtual void Start()
  {
    if (buttonObject == null)
    {
      buttonObject = gameObject;
    }

    if (driveInMenuComp == null)
    {
      if (buttonObject.GetComponent<DriveInMenuObjects>() != null)
      {
        driveInMenuComp = buttonObject.GetComponent<DriveInMenuObjects>();
      }
    }
    // Only prints warnings when a collider is present without Touch or outside the "Touch" layer.
    if (GetComponent<CircleCollider2D>() != null || GetComponent<BoxCollider2D>() != null)//start touch things
    {
      if (GetComponent<Touch>() == null)
      {
        print("TOUCHABLEINTERFACE: " + buttonObject.name);
      }
      if (buttonObject.layer != LayerMask.NameToLayer("Touch"))
      {
        print("LAYER NOT \"TOUCH\": " + buttonObject.name);
      }
    }
  }

  public void MouseDrag()
  {
    MouseDrag(new Vector3(0, 0, 0));
  }
  public void MouseDrag(Vector3 inputPosition)
  {
  }
  public void MouseDown()
  {
    MouseDown(new Vector3(0, 0, 0));
  }
  /// <summary>
  /// While pressable is false the down is ignored completely, which is how a pressed group blocks
  /// its other buttons.
  /// </summary>
  public void MouseDown(Vector3 inputPosition)
  {
    if (pressable)
    {
      PlayMouseDownSound();
      if(InAirChecker.instance!=null)
      {
        if(!InAirChecker.instance.isTouchingUIElement)
        {
          InAirChecker.instance.isTouchingUIElement = true;
        }
      }
      onButtonNow = true;
      HOTween.To(buttonObject.transform, onMouseDownAnimationDuration, new TweenParms().Prop("localScale", onMouseDownSize).Ease(EaseType.EaseOutBack));
    }
  }

  public void PlayMouseDownSound() 
  {
    if (AudioPlayer.instance != null && buttonPress != null)
    {
      AudioPlayer.instance.PlayOneShot(buttonPress);
    }
  }


  public void MouseExit()
  {
    MouseExit(new Vector3(0, 0, 0));
  }
  public void MouseExit(Vector3 InputPosition)
  {
    onButtonNow = false;
    HOTween.To(buttonObject.transform, onMouseDownAnimationDuration, new TweenParms().Prop("localScale", normalSize).Ease(EaseType.EaseOutBack));
  }

  public void MouseUp()
  {
    MouseUp(new Vector3(0, 0, 0));
  }
  public void MouseUp(Vector3 inputPosition)
  {
    if (pressable)
    {
      HOTween.To(buttonObject.transform, onMouseDownAnimationDuration, new TweenParms().Prop("localScale", normalSize).Ease(EaseType.EaseOutBack));
      if (InAirChecker.instance != null)
      {
        if (InAirChecker.instance.isTouchingUIElement)
        {
          InAirChecker.instance.isTouchingUIElement = false;
        }
      }
      
      bool isOnButton = true;
      if(needToCheckForCollider)
      {
        isOnButton = false;
        // The world point takes the collider centre's z, so Contains effectively tests only x and
        // y. The 2D collider is checked before a 3D one, and with neither the release never
        // counts.
        Vector3 ScreenPoint = Camera.main.ScreenToWorldPoint(inputPosition);
        if (buttonObject.collider2D != null)
        {
          ScreenPoint.z = buttonObject.collider2D.bounds.center.z;
          if (buttonObject.collider2D.bounds.Contains(ScreenPoint))
          {
            isOnButton = true;
          }
        }
        else if (buttonObject.collider != null)
        {
          ScreenPoint.z = buttonObject.collider.bounds.center.z;
          if (buttonObject.collider.bounds.Contains(ScreenPoint))
          {
            isOnButton = true;
          }
        }
      }
      if (isOnButton)
      {
        if (onButtonNow)
        {
          if (onButtonNow && isOnButton)
          {

            // Locking happens before the deferred action, so no other button in the group can
            // start a press until OnPressEnd or the drive-out finishes.
            foreach (Button button in allButtons)
            {
              button.pressable = false;
            }
            OnPressAction();
          }
        }
      }
      onButtonNow = false;
    }
  }


  /// <summary>
  /// Only sets a flag; the real work waits for Update, so the scale-back tween can finish first.
  /// </summary>
  public void OnPressAction()
  {
    pressed = true;
  }



  public virtual void Update()
  {
    // Falls back to the menu's shared click sound once, and only when none was assigned.
    if (firstUpdate)
    {
      firstUpdate = false;
      if (buttonPress == null)
      {
        if (MenuSounds.instance != null && MenuSounds.instance.buttonPress != null)
        {
          buttonPress = MenuSounds.instance.buttonPress;
        }
      }
    }
    if (pressed)
    {
      if (!checkForOtherTweenings || !IsTweeningAnything())
      {
        pressed = false;
        OnPressEnd();
      }
    }
    // The drive-out has finished once nothing tweens: the group is unlocked and the level load or
    // screen switch runs once.
    if (drivingOutButtonsNow)
    {
      if (!IsTweeningAnything())
      {
        foreach (Button button in allButtons)
        {
          button.pressable = true;
        }
        drivingOutButtonsNow = false;
        if (changeScene)
        {
          LoadLevel();
        }
        else
        {
          LoadInSameScene();
        }
      }
    }
  }

  /// <summary>
  /// Checks each button's transform, its buttonObject and its DriveInMenuObjects transform,
  /// stopping at the first one tweening. An empty list returns false.
  /// </summary>
  bool IsTweeningAnything()
  {
    bool isTweening = false;

    foreach (Button button in allButtons)
    {
      if (HOTween.IsTweening(button.gameObject.transform) || HOTween.IsTweening(button.buttonObject.transform))
      {
        isTweening = true;
        break;
      }
      if (button.driveInMenuComp != null)
      {
        if (HOTween.IsTweening(button.driveInMenuComp.transform))
        {
          isTweening = true;
          break;
        }
      }
    }
    return isTweening;
  }

  public virtual void OnPressEnd()
  {
    GatherAnalytics();

    if (needToDriveOutButtons)
    {
      DriveOutButtons();
    }
    else
    {
      foreach (Button button in allButtons)
      {
        button.pressable = true;
      }

      if (changeScene)
      {
        LoadLevel();
      }
      else
      {
        LoadInSameScene();
      }
    }
  }

  void GatherAnalytics()
  {
    if (needToSendAnalytics)
    {
      if (FlurryAnalyticsSender.instance != null)
      {
        FlurryAnalyticsSender.instance.LogEvent(analyticsEventId, analyticsKeys, analyticsKeysValues);
      }
    }
  }
  #endregion


  public void DriveOutButtons()
  {
    drivingOutButtonsNow = true;
    foreach (Button button in allButtons)
    {
      if (button.driveInMenuComp != null)
      {
        button.driveInMenuComp.DriveOutScaleOut();
      }
    }
  }


  #region LoadLevel
  /// <summary>
  /// The target name is stored before loading, so the "Loading" scene can read where to go next.
  /// </summary>
  public virtual void LoadLevel()
  {
    NextLevelName.nextLevelName = levelName;
    if (needToGoToLoadingScreen)
    {
      StopAllSounds();
      StartCoroutine(LoadLevelAsync("Loading"));
    }
    else
    {
      StopAllSounds();
      StartCoroutine(LoadLevelAsync(levelName));
    }
  }

  IEnumerator LoadLevelAsync(string levelName)
  {
    AsyncOperation async;
    async = Application.LoadLevelAsync(levelName);
    yield return async;
  }

  void StopAllSounds()
  {
    if (AudioPlayer.instance != null)
    {
      AudioPlayer.instance.StopAllSounds();
    }
  }

  /// <summary>
  /// Resets each DriveInMenuObjects so the buttons can drive in again, then switches the shown
  /// screen through SceneDivider instead of loading a scene.
  /// </summary>
  public virtual void LoadInSameScene()
  {
    foreach(Button button in allButtons)
    {
      if (button.driveInMenuComp != null)
      {
        button.driveInMenuComp.Reset();
      }
    }
    SceneDivider.whichScreen = levelName;
  }
  #endregion
}
