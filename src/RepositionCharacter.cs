/*
 * At start, moves this object to the positions entry for CharacterCreator's selected character.
 */
using UnityEngine;

public class RepositionCharacter : MonoBehaviour {
	public Vector3[] positions;

	// Use this for initialization
	void Start () {
		int whichCharacter = CharacterCreator.instance.whichToCreate;
		// The selection counts from 1, so a value of 2 uses positions[1].
		this.gameObject.transform.position = positions [whichCharacter-1];
	}

}
