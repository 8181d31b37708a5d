using UnityEngine;

/// <summary>
/// Shows the chosen character and hides the others. whichToCreate is 1-based: the character chosen
/// in the menu (NextLevelName.character), else the one set here. Ready in Awake, because
/// RepositionCharacter and WaterParticleCollisionHandler read it in their Start.
/// </summary>
public class CharacterCreator : MonoBehaviour {
	public static CharacterCreator instance;

	public int whichToCreate = 1;
	public GameObject[] characters;								//in character number order
	public CharacterHairMorpher characterHairMorpher;			//of the shown character

	void Awake() {
		instance = this;
		if (NextLevelName.character > 0) {
			whichToCreate = NextLevelName.character;
		}
		for (int i = 0; i < characters.Length; i++) {
			characters[i].SetActive(i == whichToCreate - 1);
		}
		characterHairMorpher = characters[whichToCreate - 1].GetComponent<CharacterHairMorpher>();
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}
}
