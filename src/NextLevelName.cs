using UnityEngine;

/// <summary>
/// What the next scene has to know, kept across scene loads. As the "Loading" scene's script it
/// loads nextLevelName.
/// </summary>
public class NextLevelName : MonoBehaviour {
	public static string nextLevelName = "Menu";
	public static int character;					//chosen character, 1-based; 0 = none chosen yet
	public static bool isDownloadedMoreApps;		//the more-apps page was downloaded in this run
	public static bool isDownloadedGrownUps;		//the grown-ups page was downloaded in this run

	void Start() {
		Application.LoadLevelAsync(nextLevelName);
	}
}
