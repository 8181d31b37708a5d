using UnityEngine;

/// <summary>
/// A draggable object with a Rigidbody2D, so that it can fall under gravity when let go.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class Gravity2DObject : MovableObject2D {
}
