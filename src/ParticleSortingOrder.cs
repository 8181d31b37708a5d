/*
 * Applies the inspector-set sortingOrder to this object's particle renderer once, at start.
 */
using UnityEngine;

public class ParticleSortingOrder : MonoBehaviour {
	
	ParticleSystem particleSystem;
	public int sortingOrder;
	void Start () {
		particleSystem = GetComponent<ParticleSystem>();
		particleSystem.renderer.sortingOrder = sortingOrder;	
	}
}
