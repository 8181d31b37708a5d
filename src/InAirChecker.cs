using UnityEngine;

/// <summary>
/// What the child is touching now: a toy lifted into the air, or a UI element such as a button.
/// </summary>
public class InAirChecker : MonoBehaviour {
	public static InAirChecker instance;

	public bool isSomethingInAirNow;
	public bool isTouchingUIElement;

	void Start() {
		instance = this;
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}
}
