/*
 * Logs messages to Unity's console only while the static debugIsOn flag is true.
 */
using UnityEngine;

public class GuiTextDebug : MonoBehaviour {

	public static bool debugIsOn = false;

	public static void debug(string newString){
		if (debugIsOn) {
			Debug.Log (newString);
		}
	}

}
