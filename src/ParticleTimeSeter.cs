using UnityEngine;
using System;

public class ParticleTimeSeter : MonoBehaviour {

	public float maxTime = 0;
	public float minTime = -2;

	// Use this for initialization
	void Start () {
		// Random start time spreads out emitters so they don't fire in sync.
		this.GetComponent<ParticleSystem>().time = UnityEngine.Random.Range (minTime, maxTime);
	}
		
	// Update is called once per frame
	void Update () {
	
	}
}
