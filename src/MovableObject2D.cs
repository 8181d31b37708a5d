using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draggable item driven from outside: a caller passes screen input to MouseDown, MouseDrag and
/// MouseUp and calls CheckWipe, while Update runs the per-frame scale, glide and rotation.
/// Subclasses react through CheckWipeAction, RayWipeAction and OnEnableAction.
/// </summary>
public class MovableObject2D : MonoBehaviour {
	public bool needToPlayBrushingSound;
	public float brushingSoundLastTime;
	public AudioClip brushingSound;
	public bool needToPlayPickUpItemSound = true;
	public bool needToPlayPutDownItemSound = true;
	public AudioClip pickUpItemSound;
	public AudioClip putDownItemSound;
	public float scaleSpeed = 0.4f;
	public GameObject objectWithSprite;
	protected SpriteRenderer spriteRenderer;
	protected Quaternion startRotation;
	protected Vector3 startPosition;
	public int inAirSortingOrder;
	protected int defaultSortingOrder;
	public bool isDraggingNow;
	public Vector3 inAirScale;
	protected Vector3 onGroundScale;				//if is scaling on press & release is true and you need to scale down, this is the value of after scale down localScale of the object
	public bool isScalingOnPressNRelease;
	protected bool needToScaleUp;
	protected bool needToScaleDown;
	
	private	Vector3	LastPositionOnHandToComeSmoothly;
	public float	smoothFollowTime 			= 0.1f;			//time that object needs to delay to new position to smoothly follow
	protected float	timerToSmoothFollow;						//a float to check if time is up to follow smoothly to new position
	protected float	oldX;										//old x value of a mouseDown click
	protected float	oldY;										//old y value of a mouseDown click
	
	//variables to setup 2D rotation to MouseDowns
	private float	rotationVelocityX;							//SmoothDampAngle's current velocity, kept between frames
	private float	rotationVelocityY;							//SmoothDampAngle's current velocity, kept between frames
	private float	rotationVelocityZ;							//SmoothDampAngle's current velocity, kept between frames
	public float	rotationSmoothValue			= 0.2f;			//smooth time used to rotate on mouseDown
	public float	timeToRotateBack;							//time needs to delay to rotate back if object is rotated&&needtorotateback is true
	public float	minimumTimeToRotateBack 	= 0.2f;			//minimum time to rotate back to its default
	private float 	timerToRotateBack;							//a float to check for timeToRotateBack
	public bool		needToRestoreRotationOnMouseDown;			//is needs to rotate back to default rotation on mouseDown
	public bool		needToRotateOnMouseDown;					//is needs to rotate on mouseDown
	public bool		needToRotateSmoothlyOnMouseDown;			//is needs to rotate smoothly on mouseDown, else rotate fast
	protected bool	rotateSmoothlyOnMouseDownNow;				//is on mouseDown it needs to rotate smoothly now
	public Vector3 	rotationOnMouseDown;						//rotation in Vector3 to rotate on mouseDown
	
	//variables to setup white group position change
	public bool		isLerpingOnPositionChange 	= true;		//does object needs to use lerp change to new position, default is true
	public	bool		justZSortingOrder;						//does this object has sortingOrder or just objects that it lives in
	public float		onGroundZOrder;							//initial onGroundZOrder when the object starts to play
	public float		inAirZOrder 				= -5f;		//value to change zOrder if object is in air
	protected Vector3	inputPosition;							//Vector3 to hold last input position
	protected Vector3	positionOnMouseDown;					//Vector3 to save position when btn is pressed down,	if needs to lerp change position, can smoothly champ to new position
	private bool		needToSmoothPositionChange;				//does it needs to smooth position change
	public	float		timeToScaleUpBeforeSpriteChange;		//time to scale up after mouseDown before applying inAir sprite
	public Vector3	lastPositionOnMouseDrag;					//the last mouse drag position after rayCasting
	public bool needToSmoothlyRestoreRotationOnMouseUp;			//using it at pulpNRakeScript now
	private bool	needToSmoothlyRestoreRotationOnMouseUpNow;	//using it at pulpNRakeScript now
	public bool		needToRestoreRotationOnMouseUp;				//needs to rotate object to its default rotation on MouseUp
	public	bool	needToRestoreSortingOrderOnMouseUp 		= true;//does this object needs to restore oldSortingOrder on MouseUp
	public float 	xOffsetOnMouseDrag;							//xOffset of input position
	public float 	yOffsetOnMouseDrag;							//yOffset of input position
	
	protected float x;											//inputPosition.x value for checking oldX oldY
	protected float y;											//inputPosition.y value for checking oldX oldY
	protected float z;											//mouse drag position's z value
	
	public float lowestYPosition = -10f;						//if object comes near this value, it disappears
	
	//variables to setup multiple white group
	protected Vector3 tmpPosition;								//Vector3 to check where mouse is on mouseDrag
	protected Vector3 minXYZ;									//Vector3 to get min x min y in camera lense
	protected Vector2 maxXYZ;									//Vector3 to get maz x max y in camera lense
	
	//variables to setup green group
	protected bool	needToFollowSmoothly;						//does the object needs to be followed smoothly
	public int onGroundLayerNumber = 8;							//object is OnGround, this is the needed layer number
	public int inAirLayerNumber = 10;							//object is InAir, this is the needed layer number
	public int[] collidableLayerNumbers;						//find places in collidableLayers to wipe them
	public bool needToCheckWipes;								//if this object needs to check wipes (mRake etc. are true,		bottles/can are false)
	public bool canBeUsed;										//bottles & mDetergenBottle needs to apply false at start
	public bool isUsed;											//used for when its mDetergenBottle and dropped on interaction area
	public bool forOneTimeCheckWipe;							//is it one time usable - mDetergenBottle needs to use - it wipes only one time and then disables
	private bool checkedWipeOneTime;							//checked for wipe one time?
	private bool playBrushingSoundNow;							//play brushing sound on checkWipes or not
	
	//to setup accumulatedDistance and to AccumulatedAction if the object's accumulatedDistance is greater than distanceToBeAccumulated
	public float	accumulatedDistance;						//current accumulated distance - before every CheckWipeAction accumulatedDistance gets 0
	public float	distanceToBeAccumulated;					//the distance that should be accumulated to make wipe action
	public bool		newAccumulationPrinciple;					//programmer should determine if new accumulationPrinciple is used or not - default false
	private bool	needToAccumulateWithNewPrinciple;			//if new needToAccumulate principle is needed, this should be true
	public float	distanceAccumulated;						//programmer should clear it in every mouseUp event - default 0
	public float	distanceToBeAccumulatedNew = 3f;			//in new principle new distanceToBeAccumulated values
	private bool	firstTimeForAudio = true;
	/// <summary>
	/// Captures the resting scale, position, rotation and z that are restored later. The z read
	/// here replaces any inspector value of onGroundZOrder. objectWithSprite must be assigned
	/// before this runs.
	/// </summary>
	public virtual void Start () {
		SetDefaultSortingOrder ();
		onGroundScale = gameObject.transform.localScale;
		startPosition = gameObject.transform.position;
		startRotation = gameObject.transform.rotation;
		onGroundZOrder = gameObject.transform.position.z;
	}
	
	//some objects doesnt need to set default sortingOrder, coz they dont have any sprites to render stuffs, 
	// - if this is not correct, use the function on their start separately.
	protected virtual void SetDefaultSortingOrder(){
		// Without a SpriteRenderer, spriteRenderer stays null and the sorting helpers fall back to
		// moving z.
		if (objectWithSprite.GetComponent <SpriteRenderer>()) {
			spriteRenderer = objectWithSprite.GetComponent <SpriteRenderer>();
			defaultSortingOrder = spriteRenderer.sortingOrder;
		}
	}
	
	//smoothly change scale on a mouse button mouseDown event if isScalingOnPressNRelease is true
	public void Scale(){
		//if click is pressed down, scale up
		if (isScalingOnPressNRelease) {
			// Scale-up wins while both flags are set, so a release during scale-up first finishes
			// growing to inAirScale, then shrinks.
			if (needToScaleUp) {
				// MoveTowards moves at most scaleSpeed units of vector length per second. (1,1,1)
				// to (1.2,1.2,1.2) is about 0.35 long, so at 0.4 it takes about 0.87 s. It returns
				// the target exactly once in range, which lets the equality test below end the
				// step.
				gameObject.transform.localScale = Vector3.MoveTowards (gameObject.transform.localScale , inAirScale ,scaleSpeed*Time.deltaTime);
				if (gameObject.transform.localScale == inAirScale){
					needToScaleUp = false;
				}
			}else if (needToScaleDown) {
				gameObject.transform.localScale = Vector3.MoveTowards (gameObject.transform.localScale , onGroundScale ,scaleSpeed*Time.deltaTime);
				if (gameObject.transform.localScale == onGroundScale){
					needToScaleDown = false;
				}
			}
		}
	}
	
	//used to smooth change position on object following OnMouseDrag
	public void PositionScaleSmoothly(){
		//Position change is smooth
		if (isLerpingOnPositionChange && needToFollowSmoothly && needToSmoothPositionChange) {				//if its mind its gonna smilingly come to the last position, using Vector3.Lerp function, get timerToSmoothFollow and check if time over
			timerToSmoothFollow += Time.deltaTime;
			// The start stays at the press position while the end follows the latest drag target.
			// Lerp clamps t to 1, e.g. 0.05 s into a 0.1 s follow is halfway. After the follow
			// ends, SetPositionChangeSmooth places the object directly.
			gameObject.transform.position = Vector3.Lerp (positionOnMouseDown , LastPositionOnHandToComeSmoothly , timerToSmoothFollow / smoothFollowTime);
			if (timerToSmoothFollow >= smoothFollowTime) {																			//if time is up, no need to smooth follow anymore
				needToSmoothPositionChange = false;
				needToFollowSmoothly = false;
			}
		}
	}

	//call on Update to update the object smoothly
	public virtual void Update(){
        // Runs once, on the first Update, and only fills pick-up and put-down clips still left
        // null with the scene's shared clips.
        if (firstTimeForAudio)
        {
            firstTimeForAudio = false;
            if (brushingSound == null)
            {
                Debug.LogWarning("No Sound " + gameObject.name);
            }
            if (pickUpItemSound == null)
            {
                if (SceneSounds.instance != null && SceneSounds.instance.burpSound != null)
                {
                    pickUpItemSound = SceneSounds.instance.burpSound;
                }
            }
            if (putDownItemSound == null)
            {
                if (SceneSounds.instance != null && SceneSounds.instance.placeObject != null)
                {
                    putDownItemSound = SceneSounds.instance.placeObject;
                }
            }
        }
		Scale();
		PositionScaleSmoothly();
		if (needToRotateOnMouseDown && needToRotateSmoothlyOnMouseDown && rotateSmoothlyOnMouseDownNow) {
			//Smoothly rotate on MouseDown if eachFrame
			Vector3 newRotation = gameObject.transform.eulerAngles;
			newRotation.x = Mathf.SmoothDampAngle(transform.eulerAngles.x, rotationOnMouseDown.x, ref rotationVelocityX, rotationSmoothValue);
			newRotation.y = Mathf.SmoothDampAngle(transform.eulerAngles.y, rotationOnMouseDown.y, ref rotationVelocityY, rotationSmoothValue);
			newRotation.z = Mathf.SmoothDampAngle(transform.eulerAngles.z, rotationOnMouseDown.z, ref rotationVelocityZ, rotationSmoothValue);
			gameObject.transform.eulerAngles = newRotation;
			// eulerAngles reads back in 0 to 360, so this snap only fires when the read-back angle
			// differs from the target by about a full turn, e.g. a target of -10 read back as 350.
			if (Mathf.Abs(gameObject.transform.eulerAngles.z - rotationOnMouseDown.z) > 355){
				if (Mathf.Abs (gameObject.transform.eulerAngles.z - rotationOnMouseDown.z) < 365){
					gameObject.transform.eulerAngles = rotationOnMouseDown;
					rotateSmoothlyOnMouseDownNow = false;
				}
			}
		}
		RestoreRotationOnMouseUpCheck();
	}

	//if object is rotated at MouseDown events, it will smoothly rotate back to default
	public virtual void RestoreRotationOnMouseUpCheck(){
		if (needToRestoreRotationOnMouseUp) {
			RestoreRotationOnMouseUp();
		}
	}
	
	#region Smoothing Rotations Back
	public void RestoreRotationOnMouseUp() {
		timerToRotateBack += Time.deltaTime;
		if (needToSmoothlyRestoreRotationOnMouseUp && needToSmoothlyRestoreRotationOnMouseUpNow) {

			//Smoothly rotate to startRotation speedly relative to distance
			Vector3 newRotation = gameObject.transform.eulerAngles;
			// Floors the rotate-back time and damps over a third of it: the 0.2 minimum gives
			// about 0.067 s smoothing time.
			if (timeToRotateBack < minimumTimeToRotateBack) {
				timeToRotateBack = minimumTimeToRotateBack;
			}
			newRotation.x = Mathf.SmoothDampAngle(transform.eulerAngles.x, startRotation.eulerAngles.x, ref rotationVelocityX, timeToRotateBack/3f);
			newRotation.y = Mathf.SmoothDampAngle(transform.eulerAngles.y, startRotation.eulerAngles.y, ref rotationVelocityY, timeToRotateBack/3f);
			newRotation.z = Mathf.SmoothDampAngle(transform.eulerAngles.z, startRotation.eulerAngles.z, ref rotationVelocityZ, timeToRotateBack/3f);
			gameObject.transform.eulerAngles = newRotation;
			// The snap test measures against rotationOnMouseDown, not startRotation: with
			// rotationOnMouseDown.z = 30 it passes for z below 5 or between 55 and 65.
			if (Mathf.Abs(gameObject.transform.eulerAngles.z - rotationOnMouseDown.z) > (Mathf.Abs(rotationOnMouseDown.z) - 5)) {
				if (Mathf.Abs (gameObject.transform.eulerAngles.z - rotationOnMouseDown.z) < (Mathf.Abs (rotationOnMouseDown.z) + 5)){
					gameObject.transform.eulerAngles = startRotation.eulerAngles;
					needToSmoothlyRestoreRotationOnMouseUpNow = false;
				}
			}
		}
	}
	#endregion
	
	#region Mouse Events
	public void MouseOver(Vector3 InputPosition){
	}
	
	public void MouseExit(Vector3 InputPosition){
	}
	
	/// <summary>
	/// Order matters. needToFollowSmoothly is set before PositionChange so, when lerping, the press
	/// only records the finger target. positionOnMouseDown and the timer are taken afterwards so
	/// the glide starts from where the object sits. Resetting lastPositionOnMouseDrag, oldX and oldY
	/// makes the first CheckWipe see no movement before the press.
	/// </summary>
	public virtual void MouseDown(Vector3 inputPosition){
		this.inputPosition = inputPosition;
		needToFollowSmoothly = true;
		timerToRotateBack = 0;
		// Runs before PositionChange; in z mode PositionChange copies the current z, so the target
		// keeps inAirZOrder.
		ApplyInAirSortingOrder ();
		isDraggingNow = true;
		if (needToRestoreRotationOnMouseDown){
			gameObject.transform.rotation = startRotation;
		}
		if (needToRotateOnMouseDown) {
			if (needToRotateSmoothlyOnMouseDown){
				rotateSmoothlyOnMouseDownNow = true;
				needToSmoothlyRestoreRotationOnMouseUpNow = false;
			}else{
				Quaternion actionRotation = gameObject.transform.rotation;
				actionRotation.eulerAngles = rotationOnMouseDown;
				gameObject.transform.rotation = actionRotation;
			}
		}
		PositionChange(inputPosition);
		SetScaleUp();
		positionOnMouseDown = gameObject.transform.position;
		timerToSmoothFollow = 0;
		lastPositionOnMouseDrag = gameObject.transform.position;
		oldX = inputPosition.x;
		oldY = inputPosition.y;
	}
	
	//apply in air sortingOrder if justXOrder is turned false, it needs this function to turn all zOrder values on scene, 
	//if it doesnt have spriteRendererm, it uses ZOrder position
	protected virtual void ApplyInAirSortingOrder(){
		// Two modes: sprite sorting order when a SpriteRenderer exists and justZSortingOrder is
		// off, otherwise the z position alone.
		if (!justZSortingOrder && spriteRenderer != null) {
			spriteRenderer.sortingOrder = inAirSortingOrder;
		}else{
			tmpPosition = gameObject.transform.position;
			tmpPosition.z = inAirZOrder;
			gameObject.transform.position = tmpPosition;
		}
	}
	
	//change sprite after timeToScaleUpBeforeSpriteChange
	public IEnumerator ChangeSpriteAfter(Sprite newSprite , float time){
		// The swap is skipped if the item was released during the wait.
		yield return new WaitForSeconds (time);
		if (spriteRenderer != null && spriteRenderer.sprite != newSprite && isDraggingNow) {
			spriteRenderer.sprite = newSprite;
		}
	}
	
	public void SetScaleUp(){
		if (isScalingOnPressNRelease) {
			needToScaleUp = true;
			needToScaleDown = false;
		}
	}
	
	public void SetScaleDown(){
		if (isScalingOnPressNRelease) {
			needToScaleDown = true;
		}
	}
	
	/// <summary>
	/// While lerping and following smoothly, only the target is stored and the lerp in Update moves
	/// the object; otherwise it jumps straight to tmpPosition.
	/// </summary>
	public void SetPositionChangeSmooth(Vector3 tmpPosition){
		if (isLerpingOnPositionChange) {
			needToSmoothPositionChange = true;
			LastPositionOnHandToComeSmoothly = tmpPosition;
		}
		if (!needToFollowSmoothly || !isLerpingOnPositionChange) {
			gameObject.transform.position = tmpPosition;
		}
	}
	
	//as color squares to OnMouseDrag..
	public virtual void MouseDrag(Vector3 inputPosition){
		this.inputPosition = inputPosition;
        PositionChange(inputPosition);
        
	}
	
	//on mouse up set default sortingOrder, isDraggingNow variable to false (used in some other scripts also to learn if its clicked)
	public virtual void MouseUp(Vector3 inputPosition){
		this.inputPosition = inputPosition;
		// Clearing this halts any unfinished glide where it is and makes later PositionChange
		// calls place the object directly.
		needToFollowSmoothly = false;
		timerToRotateBack = 0;
		ApplyDefaultSortingOrder ();
		isDraggingNow = false;
		if(needToRestoreRotationOnMouseUp){
			rotateSmoothlyOnMouseDownNow = false;
			if (needToSmoothlyRestoreRotationOnMouseUp){
				needToSmoothlyRestoreRotationOnMouseUpNow = true;
			}else{
				gameObject.transform.rotation = startRotation;
			}
		}
		SetScaleDown();
		// The stop is deferred, so a brushing restart from CheckWipe within that time cancels it.
		StopBrushingSound (0.1f);
		timerToSmoothFollow = 0;
	}
	
	//apply default sortingOrder or SpriteREnderer does is not exists use zOrder
	protected virtual void ApplyDefaultSortingOrder(){
		// In sprite mode the order is restored only when needToRestoreSortingOrderOnMouseUp is
		// set; z mode always returns to onGroundZOrder.
		if (!justZSortingOrder && spriteRenderer != null) {
			if (needToRestoreSortingOrderOnMouseUp) {
				spriteRenderer.sortingOrder = defaultSortingOrder;
			}
		}else{
			tmpPosition = gameObject.transform.position;
			tmpPosition.z = onGroundZOrder;
			gameObject.transform.position = tmpPosition;
		}
	}
	#endregion
	
	//change position to the new inputPosition , is mouseDrag also uses.
	public virtual void PositionChange(Vector3 inputPosition){
		x = inputPosition.x;								//x value of the inputPosition
		y = inputPosition.y;								//y value of the inputPosition
		// Depth from the camera to the object, so ScreenToWorldPoint lands in the object's plane;
		// the result then keeps the object's own z.
		z = Camera.main.transform.position.z - gameObject.transform.position.z;					//z value of mouseDrag position
		tmpPosition = Camera.main.ScreenToWorldPoint(new Vector3(x, y, z));								//a vector3 that holds (x , y , z) values in the gameWorld, 3D
		tmpPosition.z = gameObject.transform.position.z;					//initial position of the z
		// Offsets are added before clamping, so they cannot push the object outside the visible
		// area.
		tmpPosition.x += xOffsetOnMouseDrag;
		tmpPosition.y += yOffsetOnMouseDrag;
		// With depth 0 these are the visible edges for an orthographic camera; maxXYZ keeps only x
		// and y.
		minXYZ = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));	//min x min y value in the world
		maxXYZ = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));	//max x max y value in the world
		
		//if x is out of xMin or xMax bounds, clamp it
		if (tmpPosition.x < minXYZ.x) {
			tmpPosition.x = minXYZ.x;
		}else if (tmpPosition.x > maxXYZ.x){
			tmpPosition.x = maxXYZ.x;
		}
		
		//if y is out of yMin or yMax bounds, clamp it
		if (tmpPosition.y < minXYZ.y) {
			tmpPosition.y = minXYZ.y;
		}else if (tmpPosition.y > maxXYZ.y){
			tmpPosition.y = maxXYZ.y;
		}
		
		//if its smoothly following, goto related function, or else add new position to the object
		SetPositionChangeSmooth(tmpPosition);
	}
	
	//for miniWhiteGroup, if the object changes its layer, call OnLayerChange
	public void ChangeLayer(GameObject changeLayerObj , int layerNumber){
		if (changeLayerObj.layer != layerNumber) {
			changeLayerObj.layer = layerNumber;
		}
	}
	
	//do nothing on Start, goto OnEnableAction if it is false 
	public virtual void OnEnable(){
		// Unity calls OnEnable before Start, so the first enable is skipped and OnEnableAction
		// runs only on later re-enables.
		if (firstEnable) {
			firstEnable = false;
		}else{
			OnEnableAction();
		}
	}
	
	//on enable action
	public virtual void OnEnableAction(){
	}
	private bool firstEnable = true;
	
	
	public bool needToAcculumateDistanceToEnd = true;
	List<GameObject> tmpPlaces = new List<GameObject>();
	/// <summary>
	/// Meant to be called while dragging; it uses the inputPosition from the last mouse event.
	/// Targets are matched against every hit of a ray from entryObject's position. In the old
	/// principle each matching ray-target pair adds the step again; the new one adds it once a call.
	/// </summary>
	public virtual void CheckWipe(GameObject entryObject , List<GameObject> targetObjects){
		playBrushingSoundNow = false; 
		x = inputPosition.x;
		y = inputPosition.y;
		
		//if it doesnt needToCheckWipes, dont do anything
		//if isDraggingnow is false, dont check wipes
		if (needToCheckWipes && isDraggingNow) {
			//needToAccumulateWithNewPrinciple = true if newAccumlationPrinciple is true
			needToAccumulateWithNewPrinciple = false;
			tmpPlaces.Clear ();

			//OnMouseDrag get raycasts from current transform and apply said function in RayWipeAction
			RaycastHit2D[] rays = Physics2D.RaycastAll (entryObject.transform.position , Camera.main.transform.forward);
			if (rays != null && rays.Length > 0) {
				//foreach Ray do something
				foreach (RaycastHit2D ray in rays) {
					//if targetObjects contains wiped object, apply variables
					foreach (GameObject wipedObject in targetObjects) {
						if (ray.collider.gameObject == wipedObject) {							//if newAccumulationPrinciple is used, check allCases
							// Only world movement since the last call counts, so holding still
							// never accumulates.
							if (newAccumulationPrinciple && gameObject.transform.position != lastPositionOnMouseDrag) {
								needToAccumulateWithNewPrinciple = true;
								tmpPlaces.Add(ray.collider.gameObject);
							}
							
							//if sound needs to be played, broh
							if (needToPlayBrushingSound) {
								playBrushingSoundNow = true;
							}
							
							//if its not new principle, do the old action
							if (!newAccumulationPrinciple) {								//calculate distant and add it to the accumulatedDistance
								// Screen-pixel distance since the previous call, e.g. (100,100) to
								// (130,140) adds 50.
								accumulatedDistance += Mathf.Sqrt(Mathf.Pow(x - oldX, 2) + Mathf.Pow(y - oldY, 2));

								// With no reset here, once the threshold is passed every further
								// matching call fires CheckWipeAction. forOneTimeCheckWipe limits
								// that to once per instance.
								if (needToAcculumateDistanceToEnd){												//if needToAccumlateDistanceToEnd, needs to accumulate till the end of accumulatedDistance
									if (accumulatedDistance > distanceToBeAccumulated) {						//if canBeUsed, it should be used once, then it turns false on forONetimeCheckwipe
										if (canBeUsed) {
											isUsed = true;
										}
										if (forOneTimeCheckWipe) {												//if forOneTimeCheckWipe is true and it is not checked &&	disable it
											if (!checkedWipeOneTime) {
												checkedWipeOneTime = true;
												CheckWipeAction (wipedObject);
											}
										}else {
											CheckWipeAction(wipedObject);
										}
									}
								}else {																			//if needToAccumlateDistanceToEnd, needs to accumulate before reaching end of accumulatedDistance
									// Resets after firing, so a threshold of 100 fires about once
									// per 100 pixels of stroke over a target.
									if (accumulatedDistance > distanceToBeAccumulated) {						//zero distance at the end
										accumulatedDistance = 0;
										CheckWipeAction(wipedObject);
									}
								}
							}
						}
					}
					RayWipeAction (ray);
				}
				if (needToAccumulateWithNewPrinciple) {															//if newPrinciple is used, accumulate new principle variables
					// World units, compared against distanceToBeAccumulatedNew;
					// distanceAccumulated is not cleared here on release.
					distanceAccumulated += Vector2.Distance(lastPositionOnMouseDrag , gameObject.transform.position);
					if (distanceAccumulated > distanceToBeAccumulatedNew) {
						//if can be used, its used once
						if (canBeUsed) {
							isUsed = true;
						}
						distanceAccumulated = 0;
						
						//wipe hits by one
						foreach (GameObject hitPlace in tmpPlaces) {
							// tmpPlaces collects the places hit by all rays of this call, each once.
							CheckWipeAction(hitPlace);
						}
					}
				}
			}
		}
		SoundsOnCheckWipe ();
		// These baselines update on every call, dragging or not, and set the distance measured by
		// the next call.
		oldX = x;
		lastPositionOnMouseDrag = gameObject.transform.position;
		oldY = y;
	}
	
	//play sounds if needs to
	void SoundsOnCheckWipe(){
		//if it isDraggingNow,
		if (isDraggingNow && needToPlayBrushingSound) {
			//non-static input 
			if (x != oldX || y != oldY) {
				//if it can play brushingSound , check if its playing;
				if (playBrushingSoundNow) {
					// Cancels a pending delayed stop so continuous wiping doesn't cut the loop.
					// The string form matches the string StartCoroutine in StopBrushingSound.
					StopCoroutine("StopBrushingSoundAfter");
					StartBrushingSound ();
				}else {
				 	StopBrushingSound (0.1f);
				}
			}else {
				//if its not drag at all, probably click on the same point, no need to play brushing sound
				if (isDraggingNow && needToPlayBrushingSound) {
					StopBrushingSound (0.1f);
				}
			}
		}
	}
	#region BrushingSounds
	public void StopBrushingSound(float delayTime){
	// Acts only when the shared looping player holds this object's clip, leaving other objects'
	// loops alone.
	if (AudioPlayer.instance != null && brushingSound != null && needToPlayBrushingSound && AudioPlayer.instance.sfxLoopingPlayer.clip == brushingSound) {
		StartCoroutine ("StopBrushingSoundAfter" , delayTime);	
		}
	}
	
	public IEnumerator StopBrushingSoundAfter(float delayTime){
		yield return new WaitForSeconds (delayTime);
		if (AudioPlayer.instance != null && brushingSound != null && needToPlayBrushingSound && AudioPlayer.instance.sfxLoopingPlayer.clip == brushingSound) {
			// Saves the playback point so StartBrushingSound resumes the clip there instead of
			// from the start.
			brushingSoundLastTime = AudioPlayer.instance.sfxLoopingPlayer.time;
			AudioPlayer.instance.StopPlayingSfxLoop ();
			AudioPlayer.instance.sfxLoopingPlayer.loop = false;
		}
	}
	
	public void StartBrushingSound(){
		// Starts only when the looping player isn't already on this clip, so calling it every drag
		// frame doesn't restart it.
		if (AudioPlayer.instance != null && brushingSound != null && needToPlayBrushingSound && AudioPlayer.instance.sfxLoopingPlayer.clip != brushingSound) {
			AudioPlayer.instance.PlaySfxLoop (brushingSound , 0);
			AudioPlayer.instance.sfxLoopingPlayer.time = brushingSoundLastTime;
			AudioPlayer.instance.sfxLoopingPlayer.loop = true;
		}
	}
	#endregion
	
	/// <summary>
	/// Subclass hooks; empty here.
	/// </summary>
	public virtual void CheckWipeAction(GameObject targetObject){
	}
	
	public virtual void RayWipeAction(RaycastHit2D ray){
	}
}
