using UnityEngine;

/// <summary>
/// The character's face on its Animator: two idle states, eyes and mouth shut against the shower,
/// and the dog's tongue out. A Make call cross-fades over time when smooth, else switches at once;
/// it enters the state it is already in again only when forced. Calming down takes either idle.
/// </summary>
public class CharacterAnimationManager : MonoBehaviour {
	public static CharacterAnimationManager instance;

	private Animator animator;
	private string state = "Idle";

	void Start() {
		instance = this;
		animator = GetComponent<Animator>();
		animator.CrossFade(state, 0f);
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	public bool IsIdle() { return state == "Idle"; }

	public bool IsIdle2() { return state == "Idle2"; }

	public bool IsBlindedAndMouthShutedLOOP() { return state == "BlindAndMouthShutLOOP"; }

	public bool IsDogTongueLoop() { return state == "DogTongueLoop"; }

	public void MakeBlindAndMouthShutLOOP(float time, bool smooth, bool force) { Make("BlindAndMouthShutLOOP", time, smooth, force); }

	public void MakeDogTongueLoop(float time, bool smooth, bool force) { Make("DogTongueLoop", time, smooth, force); }

	public void MakeIdle(float time, bool smooth) { Make(Random.Range(0, 2) == 0 ? "Idle" : "Idle2", time, smooth, false); }

	private void Make(string newState, float time, bool smooth, bool force) {
		if (state == newState && !force) {
			return;
		}
		state = newState;
		animator.CrossFade(newState, smooth ? time : 0f);
	}
}
