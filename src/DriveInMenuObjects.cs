using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// A menu object that drives in from driveInOffset when it starts, and drives back out while it
/// scales to nothing when the screen is left. Reset puts it back in place for its next showing.
/// </summary>
public class DriveInMenuObjects : MonoBehaviour
{
  public Vector3 driveInOffset = new Vector3(0, -15, 0);
  public float duration = 0.5f;

  Vector3 restPosition;
  Vector3 restScale;

  void Start()
  {
    restPosition = transform.localPosition;
    restScale = transform.localScale;
    transform.localPosition = restPosition + driveInOffset;
    HOTween.To(transform, duration, new TweenParms().Prop("localPosition", restPosition).Ease(EaseType.EaseOutBack));
  }

  public void DriveOutScaleOut()
  {
    HOTween.To(transform, duration, new TweenParms().Prop("localPosition", restPosition + driveInOffset).Prop("localScale", Vector3.zero).Ease(EaseType.EaseInStrong));
  }

  public void Reset()
  {
    transform.localPosition = restPosition;
    transform.localScale = restScale;
  }
}
