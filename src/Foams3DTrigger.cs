using UnityEngine;

/// <summary>
/// On the foam's 3D collider child, which the shower's drops hit: TurnOnGravity knocks the foam off,
/// and the collider goes off so that the falling foam takes no more drops.
/// </summary>
public class Foams3DTrigger : MonoBehaviour {
	public void TurnOnGravity() {
		transform.parent.rigidbody2D.isKinematic = false;
		collider.enabled = false;
	}
}
