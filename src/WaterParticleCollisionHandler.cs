using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shower drops hitting something: foam gets gravity and counts as washed, water gets ripples, toys
/// get pushed, the head gets the wet face animation and hair morph. Also sets hairClean and
/// isAtLeastOneFoamOnHead every frame.
/// </summary>
public class WaterParticleCollisionHandler : MonoBehaviour {

	public static WaterParticleCollisionHandler instance;
	public GameObject head, water;
	private ParticleSystem partSystem;
	public int defaultSortingOrder;

	public float maxTimeBeetweenRipples = 0.5f;	//ripple enabled every maxTimeBeetweenRipples secodns
	public float minTimeBeetweenRipples = 0.1f;	//ripple enabled every minTimeBeetweenRipples secodns
	private float timeBeetweenRipples, timerBeetweenRipples;

	public int howManyWashed;			//how mutch soap was washed off

	public Shampoo shampoo;

	public int maxIterationCount = 7;	//when drop falls down maximum ripples enabled in one iteration, but min 1
	public int minIterationCount = 2;	//when drop falls down minimum ripples enabled in one iteration, but min 1
	public List<FoamsOnBodyGenerator> foamGenerationPlaces;		//to check if are foams on head

	public bool isAtLeastOneFoamOnHead;	//for chech by caracterReactions script

	ParticleSystem.CollisionEvent[] collisionEvents;	//contains all collisions, because OnParticleCollision() doesn't know how many ripples should be in one iteration
	List<Vector3> rippleGenerationPlaces = new List<Vector3>();	//in one iteration writes position of all colliders-drops (called once for main iteration, if more - split in small)

	GameObject particleForWater;	//that particle is emited in place of rippleGenerationPlace
	private int userIterationCount, iterationCount;			//additional variable to keep userIterationCount while enabled

	private bool firstEnable = true;		//to skip first OnEnable(), clear particles only on later ones

	public int needToWashCount = 10;		//how mutch foam must be washed off to receive true hairClean
	public Shower shower;				//for CharacterAnimationManager.instance.MakeBlindAndMouthShutLOOP();

	public float timeBeetweenAnimationChange = 1f;	//how afler last foam was washed away blind and mouth shut animation stops
	private float timerBeetweenAnimationChange = 0;	//keeps already worked time


	void Start () {
		instance = this;
		partSystem = GetComponent<ParticleSystem>();
		renderer.sortingOrder = defaultSortingOrder;
		// Random.Range with ints excludes the upper bound, so +1 lets maxIterationCount be picked:
		// min 2, max 7 gives 2..7.
		timeBeetweenRipples = Random.Range(minTimeBeetweenRipples, maxTimeBeetweenRipples);
		userIterationCount = Random.Range(minIterationCount, maxIterationCount + 1);

		// generators are collected first and removed after, because removing from
		// foamGenerationPlaces inside its own foreach would throw.
		List<GameObject> toDelete = new List<GameObject>();
		foreach (FoamsOnBodyGenerator generator in foamGenerationPlaces) {
			if (generator.gameObject.GetComponent<DeleteForCharacters>() != null) {
				foreach (int charType in generator.GetComponent<DeleteForCharacters>().charactersToDelete) {
					if (CharacterCreator.instance.whichToCreate == charType) {
						toDelete.Add(generator.gameObject);
					}
				}
			}
		}
		foreach (GameObject place in toDelete) {
			foamGenerationPlaces.Remove(place.GetComponent<FoamsOnBodyGenerator>());
		}
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	void OnEnable () {
		// the first OnEnable comes before Start, when partSystem is not assigned yet, so Clear is
		// only called on later enables.
		if (firstEnable) {
			firstEnable = false;
		} else {
			partSystem.Clear();
		}
	}

	void Update() {
		if (particleSystem.enableEmission) {			//enable random ripples from time to time (spawned from touch)
			timerBeetweenRipples += Time.deltaTime;
			if (timerBeetweenRipples >= timeBeetweenRipples) {
				timerBeetweenRipples = 0;
				timeBeetweenRipples = Random.Range(minTimeBeetweenRipples, maxTimeBeetweenRipples);
				userIterationCount = Random.Range(minIterationCount, maxIterationCount + 1);
				EnableRipples();
			}
		}

		CheckSceneStates();
		CheckIfIsFoamsOnHead();											//for chech by caracterReactions script
	}

	private void CheckIfIsFoamsOnHead() {
		isAtLeastOneFoamOnHead = false;
		foreach (FoamsOnBodyGenerator generator in foamGenerationPlaces) {
			if (generator.foamList.Count > 0) {
				if (!isAtLeastOneFoamOnHead) {
					isAtLeastOneFoamOnHead = true;
				}
			}
		}
	}
	private void CheckSceneStates() {
		if (BathStates.instance != null) {
			// hairClean is set only when at least needToWashCount foams were counted and every
			// generator's foamList is empty; it is never set back to false here.
			if (howManyWashed >= needToWashCount) {
				if (!BathStates.instance.hairClean) {
					bool allFoamsWashedOff = true;
					foreach (FoamsOnBodyGenerator generator in foamGenerationPlaces) {
						if (generator.foamList.Count > 0) {
							allFoamsWashedOff = false;
						}
					}
					if (allFoamsWashedOff) {
						BathStates.instance.hairClean = true;
					}
				}
			}
		}
	}

	private void EnableRipples() {
		foreach (Vector3 place in rippleGenerationPlaces) {
			if (UsedWater.instance.notUsedWaterParticles.Count > 0) {
				particleForWater = UsedWater.instance.notUsedWaterParticles[0];

				Vector3 ripplePosition = place;
				// the ripple keeps the pooled particle's own z, so only x and y come from the hit
				// point.
				ripplePosition.z = UsedWater.instance.notUsedWaterParticles[0].transform.position.z;
				particleForWater.transform.position = ripplePosition;

				particleForWater.SetActive(true);
			}
		}
	}

	void OnParticleCollision(GameObject other) {		//enables ripples on water when drop touch it: source - this.gameObject - "particle system" (expl: touch a water->drop->system); target - other - "3DCollider" (expl: system->water)

		rippleGenerationPlaces.Clear();

		// Collision parameters of the particle system
		int safeLength = partSystem.safeCollisionEventSize;
		// the buffer has at least 16 entries and grows to safeCollisionEventSize, so
		// GetCollisionEvents has room for every event.
		collisionEvents = new ParticleSystem.CollisionEvent[16];
		if (collisionEvents.Length < safeLength) {
			collisionEvents = new ParticleSystem.CollisionEvent[safeLength];
		}

		//Get collision info
		int numCollisionEvents = partSystem.GetCollisionEvents(other, collisionEvents);
		int i = 0;

		// only the first userIterationCount events are handled per call: 12 events with
		// userIterationCount 5 handle 5, 3 events handle 3.
		if (numCollisionEvents <= userIterationCount) {
			iterationCount = numCollisionEvents;
		} else {
			iterationCount = userIterationCount;
		}

		while(i < iterationCount)  {

			if (collisionEvents[i].collider.gameObject.GetComponent<Foams3DTrigger>()) {					//Turn on foams gravity
				collisionEvents[i].collider.gameObject.GetComponent<Foams3DTrigger>().TurnOnGravity();
				// the wash counts only for foam already at its maximum scale.
				if (collisionEvents[i].collider.gameObject.transform.parent.gameObject.GetComponent<Foams>().IsAtMaximumScale()) {
					howManyWashed ++;
				}
			} else if (collisionEvents[i].collider.gameObject == water) {								//Ripple creation
				rippleGenerationPlaces.Add(collisionEvents[i].intersection);
			} else if (collisionEvents[i].collider.gameObject.name.Equals("3DCollider")) {				//For toys
				if (collisionEvents[i].collider.gameObject.transform.parent.gameObject.GetComponent<Toy>() != null) {
					collisionEvents[i].collider.gameObject.transform.parent.gameObject.GetComponent<Toy>().WaterForce(collisionEvents[i].intersection);
				}
			}

			if (CharacterAnimationManager.instance != null) {							//Animation
				if (collisionEvents[i].collider.gameObject == head || collisionEvents[i].collider.gameObject.GetComponent<Foams3DTrigger>()) {
					if (CharacterAnimationManager.instance.IsIdle() || CharacterAnimationManager.instance.IsIdle2()) {
						if (shower.needToShower) {
							// character type 4 gets the tongue loop instead of the blind and mouth
							// shut loop.
							if (CharacterCreator.instance.whichToCreate == 4) {
								CharacterAnimationManager.instance.MakeDogTongueLoop(0.1f, true, false);
							} else {
								CharacterAnimationManager.instance.MakeBlindAndMouthShutLOOP(0.2f, true, false);
							}
						}
					}
					timerBeetweenAnimationChange = 0f;

					if (CharacterCreator.instance != null) {											//move hair
						CharacterCreator.instance.characterHairMorpher.ShowerHit(collisionEvents[i].intersection);
					}
				} else {
					// the timer grows by one frame's deltaTime per non-head hit, not per frame, so
					// it stands still on frames with no collisions.
					timerBeetweenAnimationChange += Time.deltaTime;
					if (timerBeetweenAnimationChange >= timeBeetweenAnimationChange) {			//stop blind and mouth shut animation
						if (CharacterAnimationManager.instance.IsBlindedAndMouthShutedLOOP() || CharacterAnimationManager.instance.IsDogTongueLoop()) {
							CharacterAnimationManager.instance.MakeIdle(0.2f, true);
						}
					}
				}
			}
			i++;
		}

	}
}
