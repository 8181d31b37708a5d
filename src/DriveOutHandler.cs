using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Drives the scene's menu objects out before Quit leaves the scene: on a new needToDriveOut it
/// drives them out, and sets needToStartLoading once none of them moves any more.
/// </summary>
public class DriveOutHandler : MonoBehaviour {
	public static DriveOutHandler instance;

	public bool needToDriveOut;
	public bool lastNeedToDriveOut;
	public bool needToStartLoading;
	public DriveInMenuObjects[] menuObjects;

	private bool drivingOutNow;

	void Awake() {
		instance = this;										//Quit reads it in its Start
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	void Update() {
		if (needToDriveOut && !lastNeedToDriveOut) {
			lastNeedToDriveOut = true;
			drivingOutNow = true;
			foreach (DriveInMenuObjects menuObject in menuObjects) {
				menuObject.DriveOutScaleOut();
			}
		} else if (drivingOutNow && !IsDrivingAnything()) {
			drivingOutNow = false;
			needToStartLoading = true;
		}
	}

	private bool IsDrivingAnything() {
		foreach (DriveInMenuObjects menuObject in menuObjects) {
			if (HOTween.IsTweening(menuObject.transform)) {
				return true;
			}
		}
		return false;
	}
}
