using UnityEngine;

/// <summary>
/// One foam: it grows from nothing to maximumScale. Knocked off by the shower (Foams3DTrigger turns
/// its body's gravity on) it leaves its generator's list, falls and is destroyed out of view.
/// </summary>
public class Foams : MonoBehaviour {
	public FoamsOnBodyGenerator generator;
	public Vector3 maximumScale = Vector3.one;
	public float growSpeed = 1f;

	void Start() {
		transform.localScale = Vector3.zero;
	}

	void Update() {
		if (rigidbody2D.isKinematic) {
			transform.localScale = Vector3.MoveTowards(transform.localScale, maximumScale, growSpeed * Time.deltaTime);
			return;
		}
		if (generator != null && generator.foamList.Contains(this)) {
			generator.foamList.Remove(this);
		}
		if (transform.position.y < Camera.main.ScreenToWorldPoint(Vector3.zero).y - maximumScale.y) {
			Destroy(gameObject);
		}
	}

	public bool IsAtMaximumScale() {
		return transform.localScale == maximumScale;
	}
}
