using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A place on the body where the shampoo makes foam: at most maxFoams stand on it at once, each up
/// to spread from its centre. foamList holds those standing; a foam leaves it when it falls.
/// </summary>
public class FoamsOnBodyGenerator : MonoBehaviour {
	public List<Foams> foamList = new List<Foams>();
	public GameObject foamPrefab;
	public int maxFoams = 4;
	public float spread = 0.4f;

	public void MakeFoam() {
		if (foamList.Count >= maxFoams) {
			return;
		}
		Vector3 place = transform.position + new Vector3(Random.Range(-spread, spread), Random.Range(-spread, spread), -0.1f);
		Foams foam = (Instantiate(foamPrefab, place, Quaternion.identity) as GameObject).GetComponent<Foams>();
		foam.generator = this;
		foamList.Add(foam);
	}
}
