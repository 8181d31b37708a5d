using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Orders the floating toys front to back: the lower a toy's LowestPosition on screen, the nearer it
/// floats, so it gets the smaller z (frontZ, and zStep further back for each toy in front of it).
/// </summary>
public class SortDragableObjects : MonoBehaviour {
	public static SortDragableObjects instance;

	public float frontZ = 0f;
	public float zStep = 0.1f;

	private List<GameObject> reorderList = new List<GameObject>();

	void Start() {
		instance = this;
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	public void ReorderToys(GameObject toy) {
		if (!reorderList.Contains(toy)) {
			reorderList.Add(toy);
		}
		List<GameObject> floating = reorderList.FindAll(t => t != null && t.GetComponent<Toy>().inWater);
		floating.Sort((a, b) => Lowest(a).CompareTo(Lowest(b)));
		for (int i = 0; i < floating.Count; i++) {
			Vector3 position = floating[i].transform.position;
			position.z = frontZ + i * zStep;
			floating[i].transform.position = position;
		}
	}

	public void RemoveFromReorderList(GameObject toy) {
		reorderList.Remove(toy);
	}

	private float Lowest(GameObject toy) {
		return toy.GetComponent<SortingOrderLowestPos>().LowestPosition.y;
	}
}
