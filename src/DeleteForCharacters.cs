using UnityEngine;

/// <summary>
/// On a foam place that some characters lack: for the characters in charactersToDelete (1-based
/// numbers) the place is deleted, so no foam is made there.
/// </summary>
public class DeleteForCharacters : MonoBehaviour {
	public int[] charactersToDelete;

	void Start() {
		foreach (int charType in charactersToDelete) {
			if (CharacterCreator.instance.whichToCreate == charType) {
				Destroy(gameObject);
			}
		}
	}
}
