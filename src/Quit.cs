using UnityEngine;
using System.Collections;

/// <summary>
/// Escape, which is also the Android back key, either quits or loads levelName, directly or through
/// the "Loading" scene.
/// </summary>
public class Quit : MonoBehaviour {
    public bool needToGoToLoadingSceen;
    public string levelName;
    public bool checkOnUpdate;
    private bool thisButton;
    public bool quitButton;
    public bool forceNotToCheckOnUpdate;								// make it true to prevent DriveOut anim to play in PoongChalChuu
	
	void Start () {
        // A DriveOutHandler in the scene switches back handling to waiting for its drive-out
        // before loading.
        if (DriveOutHandler.instance != null)
        {
            checkOnUpdate = true;
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Re-applied every frame, so it also overrides checkOnUpdate set in Start.
		if (forceNotToCheckOnUpdate && checkOnUpdate) {
			checkOnUpdate = false;
		}
	    if (Input.GetKeyDown("escape") ) {
			if (quitButton) {
				StopAllSounds();
				Application.Quit ();
			}else {
				thisButton = true;
				if (!checkOnUpdate) {
					// Set before loading, so the "Loading" scene can read which level comes next.
					NextLevelName.nextLevelName = levelName;										//level number to be loaded
					if (needToGoToLoadingSceen){
						StopAllSounds();
						StartCoroutine (LoadLevelAsync ("Loading"));
					} else {
						StopAllSounds();
						StartCoroutine (LoadLevelAsync (levelName));
					}
				}else {																				//if checkOnUpdate is true, driveout
					if (DriveOutHandler.instance != null) {
						DriveOutHandler.instance.needToDriveOut = true;
					}
				}
			}
	    }
        // thisButton limits loading to the Quit instance whose key press began the drive-out.
        if (checkOnUpdate && thisButton && DriveOutHandler.instance != null && DriveOutHandler.instance.needToStartLoading)
        {
            //ButtonManager at the scene turned true, now start loading a new level
            thisButton = false;																		//thisButton = false
            // Cleared so this block runs only once per drive-out.
            DriveOutHandler.instance.needToStartLoading = false;									//controllers set to false
            DriveOutHandler.instance.needToDriveOut = false;
            DriveOutHandler.instance.lastNeedToDriveOut = false;
		
            NextLevelName.nextLevelName = levelName;												//level number to be loaded
            if (needToGoToLoadingSceen){
				StopAllSounds();
				StartCoroutine(LoadLevelAsync("Loading"));
			} else {
				StopAllSounds();
				StartCoroutine (LoadLevelAsync (levelName));
			}
        }
	}

	//STOP ALL SOUNDS ON QUIT
	void StopAllSounds(){
		if (AudioPlayer.instance != null) {
			AudioPlayer.instance.StopAllSounds ();
		}
	}

    IEnumerator LoadLevelAsync(string levelName)
    {
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        yield return async;
    }
}
