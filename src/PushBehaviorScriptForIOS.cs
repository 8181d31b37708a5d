/*
 * Declares an empty MonoBehaviour that imports the Parse namespace but adds nothing.
 */
using UnityEngine;
using Parse;

public class PushBehaviorScriptForIOS : MonoBehaviour {
}
