/*
 * At startup, activates neatPlugGameObj unless this device's unique identifier matches an entry in
 * testDeviceUniqueIDs; with debugMode set, it is activated even on a test device. On a matching
 * test device, OnGUI draws the device identifier and a test label in red.
 */
using UnityEngine;
using System;

public class NeatPluginLocal : MonoBehaviour {

	public GameObject neatPlugGameObj;

	public string[] testDeviceUniqueIDs;
	public string thisDeviceId;
	bool testingDevice = false;
	public bool debugMode = false;

	public bool excludeTestingDevices = true;

	// Use this for initialization
	void Start () {
		// When excludeTestingDevices is false, the ID list is skipped and testingDevice stays
		// false, so the object is activated.
		if (excludeTestingDevices) {
			thisDeviceId = SystemInfo.deviceUniqueIdentifier;
		
			foreach (string id in testDeviceUniqueIDs) {
				if (id.Equals(thisDeviceId)) {
					testingDevice = true;
				}
			}
		}

		if (!testingDevice) {
			Debug.Log ("Enabling Flurry Analytics");
			neatPlugGameObj.SetActive (true);
		}

		if (!neatPlugGameObj.activeSelf) {
			if(debugMode){
				Debug.Log ("Enabling Flurry Analytics");
				neatPlugGameObj.SetActive (true);
			}
		}
	}

	void OnGUI() {
		GUI.color = Color.red;

		if (testingDevice) {
			GUI.Label (new Rect (25, 5, 500, 20), thisDeviceId);
			GUI.Label (new Rect (25, 25, 500, 20), "TESTING NEAT PLUG LOCAL .CS");
				
		}
	}
}
