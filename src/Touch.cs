using UnityEngine;

/// <summary>
/// Turns the engine's mouse messages into TouchableInterface calls with Input.mousePosition. The
/// touchables are those on this object or, if it has none, on the nearest parent that has any (a
/// toy's touch object reaches the Toy above it).
/// </summary>
public class Touch : MonoBehaviour {

	void OnMouseDown() { foreach (TouchableInterface touchable in Touchables()) { touchable.MouseDown(Input.mousePosition); } }

	void OnMouseDrag() { foreach (TouchableInterface touchable in Touchables()) { touchable.MouseDrag(Input.mousePosition); } }

	void OnMouseUp() { foreach (TouchableInterface touchable in Touchables()) { touchable.MouseUp(Input.mousePosition); } }

	void OnMouseOver() { foreach (TouchableInterface touchable in Touchables()) { touchable.MouseOver(Input.mousePosition); } }

	void OnMouseExit() { foreach (TouchableInterface touchable in Touchables()) { touchable.MouseExit(Input.mousePosition); } }

	private TouchableInterface[] Touchables() {
		Transform holder = transform;
		TouchableInterface[] found = holder.GetComponents<TouchableInterface>();
		while (found.Length == 0 && holder.parent != null) {
			holder = holder.parent;
			found = holder.GetComponents<TouchableInterface>();
		}
		return found;
	}
}
