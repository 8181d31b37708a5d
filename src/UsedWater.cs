using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The pool of ripple objects that the shower shows on the bath water. notUsedWaterParticles are
/// those not showing now, so one taken and shown is gone from it at once; a shown ripple is hidden
/// again, back in the pool, after rippleTime.
/// </summary>
public class UsedWater : MonoBehaviour {
	public static UsedWater instance;

	public GameObject[] waterParticles;
	public float rippleTime = 1f;

	private float[] shownFor;

	public List<GameObject> notUsedWaterParticles {
		get { return new List<GameObject>(System.Array.FindAll(waterParticles, ripple => !ripple.activeSelf)); }
	}

	void Start() {
		instance = this;
		shownFor = new float[waterParticles.Length];
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	void Update() {
		for (int i = 0; i < waterParticles.Length; i++) {
			if (!waterParticles[i].activeSelf) {
				shownFor[i] = 0;
			} else if ((shownFor[i] += Time.deltaTime) >= rippleTime) {
				waterParticles[i].SetActive(false);
			}
		}
	}
}
