using UnityEngine;

/// <summary>
/// What Touch.cs passes on to a touchable object, with the input position in screen coordinates.
/// </summary>
public interface TouchableInterface {
	void MouseDown(Vector3 inputPosition);
	void MouseDrag(Vector3 inputPosition);
	void MouseUp(Vector3 inputPosition);
	void MouseOver(Vector3 InputPosition);
	void MouseExit(Vector3 InputPosition);
}
