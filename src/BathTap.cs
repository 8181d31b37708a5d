/*
 * A touchable tap that switches between open and closed on each press. It tweens the tap top
 * between two stored poses with HOTween and starts or stops a looping water sound on the shared
 * AudioPlayer's second loop channel. While the tap is open, Update keeps the water animation
 * object active and spawns ripple copies at ripplePlace at a fixed interval. Start gives both
 * poses the tap top's current z and sets the ripple prefab's sorting order and scale before any
 * copy is made. Disabling the tap stops its sound and snaps the tap top back to the start pose
 * without a tween.
 */
using UnityEngine;
using Holoville.HOTween;

[RequireComponent(typeof(Touch))]			//all clasess that implements TouchableInterface should realize it trought Touch.cs
public class BathTap : MonoBehaviour, TouchableInterface {

	/// <summary>
	/// Holds the most recently started tap; OnDestroy clears it only if it still points at this
	/// tap.
	/// </summary>
	public static BathTap instance;

	public AudioClip waterRunning;

	public GameObject waterAnimationObj;
	public int rippleSortingOrder;
	public float rippleScale;

	public bool opened;
	public float duration = 0.3f;											//open close tween duration

	public GameObject sinkTapTop;
	public Vector3 startPosition, startRotation, endPosition, endRotation;	//open close tween data

	private float waveTimer;												//for ripple particles
	public float timeToNextWave;											//for ripple particles
	public GameObject ripplePrefab, ripplePlace;							//for ripple particles

	private bool firstUpdate = true;

	public void MouseOver(Vector3 InputPosition) { }

	public void MouseExit(Vector3 InputPosition) { }


	void Start () {
		if (GetComponent<Touch>() == null) {										//realized in each script for safe
			print("TOUCHABLEINTERFACE: " + gameObject.name);
		}
		if (gameObject.layer != LayerMask.NameToLayer("Touch")) {
			print("LAYER NOT \"TOUCH\": " + gameObject.name);
		}

		instance = this;

		waterAnimationObj.SetActive(false);
		// Only z is copied, so x and y of both poses come from the inspector while the tap top
		// keeps its own depth.
		startPosition.z = sinkTapTop.transform.position.z;
		endPosition.z = sinkTapTop.transform.position.z;
		// These settings go on the prefab object itself, so every copy made later in
		// GenerateWaterRipples inherits them.
		ripplePrefab.GetComponent<SpriteRenderer>().sortingOrder = rippleSortingOrder;
		ripplePrefab.transform.localScale = new Vector3(rippleScale, rippleScale, 1);
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	void OnDisable() {
		if (AudioPlayer.instance != null) {
			if (waterRunning != null) {
				if (AudioPlayer.instance.sfxLoopingPlayer2.clip == waterRunning) {
					AudioPlayer.instance.StopPlayingSfxLoop2();
					AudioPlayer.instance.sfxLoopingPlayer2.loop = false;
				}
			}
		}
		// The snap back is instant, so a tap re-enabled after being disabled starts closed; it
		// does nothing if the tap is already closed.
		ForceSetClose();
	}

	private void ForceSetClose() {
		if (opened) {
			sinkTapTop.transform.position = startPosition;
			sinkTapTop.transform.eulerAngles = startRotation;
			opened = false;
		}
	}

	void Update() {
		if (firstUpdate) {
			firstUpdate = false;
			if (waterRunning == null) {
				Debug.LogWarning("No Sound");
			}
		}

		// activeInHierarchy is checked first, so SetActive is called only when the state actually
		// changes.
		if (opened) {
			if (!waterAnimationObj.activeInHierarchy) {
				waterAnimationObj.SetActive(true);
			}
			GenerateWaterRipples();
		} else {
			if (waterAnimationObj.activeInHierarchy) {
				waterAnimationObj.SetActive(false);
			}
		}
	}

	public void MouseDown(Vector3 inputPosition) {
		if (opened) {
			Close();
		} else {
			Open();
		}
	}

	public void MouseDrag(Vector3 inputPosition) {}

	public void MouseUp(Vector3 inputPosition) { }

	public void Open() {
		HOTween.To(sinkTapTop.transform, duration, new TweenParms().Prop("position", endPosition).Prop("rotation", endRotation).Ease(EaseType.EaseInStrong));
		// opened flips at once rather than when the tween ends, so water and ripples start on the
		// next frame.
		opened = true;
		if (AudioPlayer.instance != null) {
			if (waterRunning != null) {
				// The clip check keeps the running loop from restarting if the channel already
				// holds the water sound.
				if (AudioPlayer.instance.sfxLoopingPlayer2.clip != waterRunning) {
					AudioPlayer.instance.PlaySfxLoop2(waterRunning, 0f);
					AudioPlayer.instance.sfxLoopingPlayer2.loop = true;
				}
			}
		}
	}

	public void Close() {
		HOTween.To(sinkTapTop.transform, duration, new TweenParms().Prop("position", startPosition).Prop("rotation", startRotation).Ease(EaseType.EaseInStrong));
		opened = false;
		if (AudioPlayer.instance != null) {
			if (waterRunning != null) {
				// The channel is stopped only if it holds this clip, so any other sound on that
				// shared channel keeps playing.
				if (AudioPlayer.instance.sfxLoopingPlayer2.clip == waterRunning) {
					AudioPlayer.instance.StopPlayingSfxLoop2();
					AudioPlayer.instance.sfxLoopingPlayer2.loop = false;
				}
			}
		}
	}

	private void GenerateWaterRipples() {										//for ripple particles
		waveTimer += Time.deltaTime;
		// With timeToNextWave 0.5 at 60 fps, the timer passes 0.5 after about 31 frames, giving
		// one ripple roughly every half second; resetting to 0 drops any overshoot.
		if (waveTimer > timeToNextWave) {
			Instantiate(ripplePrefab, ripplePlace.transform.position, ripplePlace.transform.rotation);
			waveTimer = 0;
		}
	}
}
