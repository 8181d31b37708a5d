using UnityEngine;

/// <summary>
/// How far the bath is. Once the hair is clean the bath is done and the applause starts, once.
/// </summary>
public class BathStates : MonoBehaviour {
	public static BathStates instance;

	public bool hairClean;
	private bool applauded;

	void Start() {
		instance = this;
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	void Update() {
		if (hairClean && !applauded) {
			applauded = true;
			if (Applause.instance != null) {
				Applause.instance.StartApplause();
			}
		}
	}
}
