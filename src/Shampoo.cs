using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shampoo bottle: rubbed over the head while dragged, it has each foam place under it make
/// foam. The wipe settings of MovableObject2D say how much rubbing makes one foam.
/// </summary>
public class Shampoo : MovableObject2D, TouchableInterface {
	public List<GameObject> foamPlaces;							//objects with a FoamsOnBodyGenerator and a 2D collider

	public override void MouseDrag(Vector3 inputPosition) {
		base.MouseDrag(inputPosition);
		CheckWipe(gameObject, foamPlaces);
	}

	public override void CheckWipeAction(GameObject targetObject) {
		targetObject.GetComponent<FoamsOnBodyGenerator>().MakeFoam();
	}
}
