using UnityEngine;

/// <summary>
/// The character's hair gives way to the shower: a hit pushes it maxBend away from the point the
/// water struck, and it settles back to its place at settleSpeed.
/// </summary>
public class CharacterHairMorpher : MonoBehaviour {
	public GameObject hair;
	public float maxBend = 0.3f;
	public float settleSpeed = 1f;

	private Vector3 restLocalPosition;
	private Vector3 bend;

	void Start() {
		restLocalPosition = hair.transform.localPosition;
	}

	public void ShowerHit(Vector3 point) {
		Vector3 away = hair.transform.position - point;
		away.z = 0;
		bend = away.normalized * maxBend;
	}

	void Update() {
		bend = Vector3.MoveTowards(bend, Vector3.zero, settleSpeed * Time.deltaTime);
		hair.transform.localPosition = restLocalPosition + bend;
	}
}
