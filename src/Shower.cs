using UnityEngine;

/// <summary>
/// The shower head the child drags: while it is held it showers (needToShower) and its water
/// particles flow; let go, they stop.
/// </summary>
public class Shower : MovableObject2D, TouchableInterface {
	public bool needToShower;
	public ParticleSystem waterParticles;

	public override void Start() {
		base.Start();
		SetShowering(false);
	}

	public override void MouseDown(Vector3 inputPosition) {
		base.MouseDown(inputPosition);
		SetShowering(true);
	}

	public override void MouseUp(Vector3 inputPosition) {
		base.MouseUp(inputPosition);
		SetShowering(false);
	}

	private void SetShowering(bool on) {
		needToShower = on;
		waterParticles.enableEmission = on;
	}
}
