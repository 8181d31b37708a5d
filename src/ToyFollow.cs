using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the toys in hand, the last one taken being the main toy, and has the character follow the
/// held toy with its eyes: each pupil moves eyeReach towards the toy, and rests when it is let go.
/// </summary>
public class ToyFollow : MonoBehaviour {
	public static ToyFollow instance;

	public bool mouseBusy;
	public GameObject[] pupils;									//the pupils of every character's eyes
	public float eyeReach = 0.1f;

	private List<GameObject> mainToys = new List<GameObject>();
	private Vector3[] pupilRest;
	private Toy followedToy;

	void Start() {
		instance = this;
		pupilRest = System.Array.ConvertAll(pupils, pupil => pupil.transform.localPosition);
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	public void RegisterForMainToy(GameObject toy) {
		mainToys.Remove(toy);
		mainToys.Add(toy);
	}

	public GameObject FindMainDraggingToy() {
		return mainToys.Count > 0 ? mainToys[mainToys.Count - 1] : null;
	}

	public void DeleteFromMainToysList(GameObject toy) {
		mainToys.Remove(toy);
	}

	public void DeleteOneToy(GameObject toy) {
		mainToys.Remove(toy);
		if (followedToy != null && followedToy.gameObject == toy) {
			StopToyEmotion(followedToy);
		}
	}

	public void ApplyToyEmotion(Toy toy) {
		followedToy = toy;
		for (int i = 0; i < pupils.Length; i++) {
			Vector3 look = toy.transform.position - pupils[i].transform.position;
			look.z = 0;
			pupils[i].transform.localPosition = pupilRest[i] + look.normalized * eyeReach;
		}
	}

	public void StopToyEmotion(Toy toy) {
		if (followedToy != toy) {
			return;
		}
		followedToy = null;
		for (int i = 0; i < pupils.Length; i++) {
			pupils[i].transform.localPosition = pupilRest[i];
		}
	}
}
