/*
 * A draggable bath toy built on Gravity2DObject. It rises into view on spawn, flies while held,
 * falls under gravity when released, and then either floats at a chosen water line or sinks and is
 * destroyed. Update runs the sway, drowning, landing, fall-and-destroy and ripple steps in that
 * order, each driven by flags that MouseDown, MouseUp and CalculateFallInWaterY set. A release
 * above maxY arms a splash whose strength grows with the height dropped since lastPosition.
 * ToyFollow picks the main dragging toy for sound and emotion, and SortDragableObjects orders toys
 * by LowestPosition.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Toy : Gravity2DObject, SortingOrderLowestPos, TouchableInterface {

	public float showUpYOnStart = 1f;					//touch toy-> fly appear

	public AudioClip inActionSound;
	public AudioClip waterSplash;

	public ParticleSystem toyParticles;
	public ParticleSystem ripples;						//water drop tail particles
	public ParticleSystem splashParticles;				//when throw toy upper -> splash party after falling down
	public Animation toyAnimation;						//parent toy animation

	public int toyType;

	private float drownTime = 2f;						//after how many seconds it should be deleted (time to happen drown animation)
	public float drownYAmount = -3.5f;					//when drown how much should it sink

	public bool needToPlayWithLoop = true;				//set on serialized one toy

	private bool isActive;								//enabled when touch: Touch -> all scripts show toy
	private int timeRand;
	private float startGravityScale;
	public bool needToDrown;
	public GameObject spriteParent;
	/// <summary>
	/// The height at which the splash was armed; MakeSplash measures the drop from here.
	/// </summary>
	private Vector3 lastPosition;

	public bool inWater;
	private bool needToFallInWater;
	public GameObject touchObj;
	public bool newToy = true;

	/// <summary>
	/// The y at which a falling toy counts as landed; FallInWater compares the current y against
	/// it.
	/// </summary>
	private float toFallInWaterY;
	private float minY = -7f;									//fallInWater enabler
	private float maxY = 2.3f;									//fallInWater enabler
	private float minYToBeginDrown = -7.3f;						//fallInWater enabler
	private bool needToSplash;
	private bool needFallAndDestroy;

	public SpriteRenderer[] toySpriteRenderers;
	public int[] inAirSortingOrders;
	public int[] inWaterSortingOrders;

	public GameObject _lowestPositionGameObject;				//for ordering

	void Awake() {
		if (toyParticles != null) { toyParticles.enableEmission = false; }
		if (toyAnimation != null) { toyAnimation.Stop(); }
	}

	void OnEnable() {
		if (toyAnimation != null) { toyAnimation.Stop(); }
	}

	public override void Start() {
		// base.Start may overwrite onGroundZOrder, so the inspector value is saved and then
		// restored.
		float holdOnZ = onGroundZOrder;
		base.Start();
		onGroundZOrder = holdOnZ;
		// The value 0 to 19 shifts the sine phase in PhysicsInWater, so floating toys sway out of
		// step with each other.
		timeRand = Random.Range(0, 20);
		// The real gravity scale is saved and then zeroed, so the toy hangs in place after
		// appearing until its first release, when CalculateFallInWaterY restores it.
		startGravityScale = rigidbody2D.gravityScale;
		rigidbody2D.gravityScale = 0;

		if (waterSplash == null) {
			Debug.LogWarning("No Sound");
		}
		if (toyParticles != null) { toyParticles.enableEmission = false; }
		if (toyAnimation != null) { toyAnimation.Stop(); }

		HOTween.To(gameObject.transform, 0.4f, new TweenParms().Prop("localPosition", new Vector3(0f, showUpYOnStart, 0f)).Ease(EaseType.EaseOutBack));
	}

	public override void Update () {
		base.Update();
		PhysicsInWater();
		DoDrowning();
		FallInWater();
		FallAndDestroy();
		Ripples();
	}

	private void PhysicsInWater() {						//fly will rotate good left-right for a while after dropping down in water
		if (inWater) {
			objectWithSprite.transform.rotation = new Quaternion();
			// Rotation is reset and then set each frame, so the tilt stays absolute and swings
			// within plus or minus 5 degrees, with a period of about 1.26 seconds from the factor
			// 5 on time.
			objectWithSprite.transform.Rotate(0, 0, Mathf.Sin(timeRand + Time.realtimeSinceStartup * 5) * 5);
		}
	}

	/// <summary>
	/// A rate of 5 needs an active toy dragged between minY and maxY without a splash armed;
	/// otherwise the rate is 2 while floating and 0 in the air, and an inactive toy emits nothing.
	/// </summary>
	private void Ripples() {
		if (ripples != null) {
			if (isActive) {
				if (isDraggingNow) {
					if (gameObject.transform.position.y > minY) {
						if (gameObject.transform.position.y < maxY) {
							if (!needToSplash) {
								ripples.emissionRate = 5;
							} else {
								if (inWater) {
									ripples.emissionRate = 2;
								} else {
									ripples.emissionRate = 0;
								}
							}
						} else {
							if (inWater) {
								ripples.emissionRate = 2;
							} else {
								ripples.emissionRate = 0;
							}
						}
					} else {
						if (inWater) {
							ripples.emissionRate = 2;
						} else {
							ripples.emissionRate = 0;
						}
					}
				} else {
					if (inWater) {
						ripples.emissionRate = 2;
					} else {
						ripples.emissionRate = 0;
					}
				}
			} else {
				ripples.emissionRate = 0;
			}
		}
	}

	private void MakeSplash() {
		if (AudioPlayer.instance != null) {
			if (waterSplash != null) {
				AudioPlayer.instance.PlayOneShot(waterSplash, 0f);
			}
		}

		ParticleSystem splash = Instantiate(splashParticles, new Vector3(ripples.gameObject.transform.position.x, ripples.gameObject.transform.position.y, gameObject.transform.position.z - 0.5f), Quaternion.Euler(new Vector3(-79, -180, -180))) as ParticleSystem;
		// Released at y 4, a toy lands near maxY 2.3, so the strength is about (4 - 2.3 + 3) / 8 =
		// 0.59, which scales both particle speed and lifetime.
		float splashStrength = lastPosition.y - gameObject.transform.position.y + 3;
		splashStrength /= 8;
		splash.startSpeed *= splashStrength;
		splash.startLifetime *= splashStrength;

		splash.Emit(20);
		DestroyObject(splash.gameObject, 1f);
	}

	private void DoDrowning() {
		// only a floating toy drowns, once; a falling one must land first.
		if (LowestPosition.y <= minYToBeginDrown) {
			if (inWater) {
				inWater = false;
				rigidbody2D.velocity = new Vector2(0, 0);
				SetDrown();
			}
		}

		// needToDrown is consumed in a single frame; the sinking tween and the isActive reset both
		// take drownTime, 2 seconds.
		if (needToDrown) {
			needToDrown = false;
			HOTween.To(spriteParent.transform, drownTime, new TweenParms().Prop("localPosition", new Vector3(0f, drownYAmount, 0f)).Ease(EaseType.EaseInStrong));
			StartCoroutine(Deactivate(drownTime));
		}
	}
	IEnumerator Deactivate(float delayTime) {
		yield return new WaitForSeconds(delayTime);
		isActive = false;
	}

	private void FallInWater() {								//falling in water section
		if (!inWater) {
			if (!rigidbody2D.isKinematic) {
				if (needToFallInWater) {
					// MouseDown clears needToFallInWater and MouseUp sets it again, so landing can
					// only happen after a release.
					if (gameObject.transform.position.y <= toFallInWaterY) {
						inWater = true;
						// On landing the toy moves to ground depth and loses gravity and velocity,
						// so it stays floating at this height.
						tmpPosition = gameObject.transform.position;
						tmpPosition.z = onGroundZOrder;
						gameObject.transform.position = tmpPosition;
						needToFallInWater = false;
						rigidbody2D.gravityScale = 0;
						rigidbody2D.velocity = new Vector2(0, 0);

						InWaterSortingOrder();

						if (needToSplash) {
							MakeSplash();
						}

						if (SortDragableObjects.instance != null) {
							SortDragableObjects.instance.ReorderToys(gameObject);
						}
					}
				}
			}
		}
	}

	public override void MouseDown(Vector3 inputPosition) {
		base.MouseDown(inputPosition);
		ToyFollow.instance.RegisterForMainToy(gameObject);
		needToSplash = false;
		tmpPosition = gameObject.transform.position;
		tmpPosition.z = inAirZOrder;
		gameObject.transform.position = tmpPosition;
		if (!isActive) {
			isActive = true;
			rigidbody2D.isKinematic = false;
		}
		if (InAirChecker.instance != null) {
			InAirChecker.instance.isSomethingInAirNow = true;
		}
		// Together with needToFallInWater being false, this keeps FallInWater from landing the toy
		// while it is held.
		toFallInWaterY = 1000;
		needToFallInWater = false;
		inWater = false;
		if (toyParticles != null) { toyParticles.enableEmission = true; }
		if (toyAnimation != null) {
			toyAnimation.wrapMode = WrapMode.Loop;
			toyAnimation.Play();
		}
		ToyFollow.instance.mouseBusy = true;
		InAirSortingOrder();
	}

	public void PlayNowSoundIfMain() {
		// Reached through the AnimationParticle animation event; only the toy that ToyFollow
		// reports as the main dragging toy plays the sound, so toys animating together don't stack
		// it.
		if (ToyFollow.instance.FindMainDraggingToy() == gameObject) {
			AudioPlayer.instance.PlayOneShot2(inActionSound, 0f);
		}
	}

	public override void MouseDrag(Vector3 inputPosition) {
		base.MouseDrag(inputPosition);

		if (inWater) {
			if (!needToSplash) {
				ripples.emissionRate = 5;
			}
		}

		// While the toy is held above maxY, lastPosition keeps following it, so the splash height
		// is the last point above that line.
		if (gameObject.transform.position.y > maxY) {
			needToSplash = true;
			lastPosition = gameObject.transform.position;
		}
		if (ToyFollow.instance != null) {
			if (needToPlayWithLoop) {
				if (ToyFollow.instance.FindMainDraggingToy() == gameObject) {
					if (AudioPlayer.instance != null) {
						if (inActionSound != null) {
							// Only a different clip on the loop channel triggers a restart, so
							// dragging every frame doesn't retrigger the sound.
							if (AudioPlayer.instance.sfxLoopingPlayer2.clip != inActionSound) {
								AudioPlayer.instance.sfxLoopingPlayer2.clip = inActionSound;
								AudioPlayer.instance.PlaySfxLoop2(inActionSound, 0f);
							}
						}
					}
				}
			}
		}
		if (ToyFollow.instance != null) {
			ToyFollow.instance.ApplyToyEmotion(this);
		}
	}

	public override void MouseUp(Vector3 inputPosition) {
		base.MouseUp(inputPosition);
		if (InAirChecker.instance != null) {
			InAirChecker.instance.isSomethingInAirNow = false;
		}
		if (newToy) {
			newToy = false;
		}
		CalculateFallInWaterY();
		if (toyParticles != null) { toyParticles.enableEmission = false; }
		if (toyAnimation != null) {
			// Switching from Loop to Once ends the looping that MouseDown started.
			toyAnimation.wrapMode = WrapMode.Once;
		}
		ToyFollow.instance.mouseBusy = false;

		if (ToyFollow.instance != null) {
			if (ToyFollow.instance.FindMainDraggingToy() == gameObject) {
				if (AudioPlayer.instance != null) {
					if (inActionSound != null) {
						if (AudioPlayer.instance.sfxLoopingPlayer2.clip == inActionSound) {
							if (AudioPlayer.instance.sfxLoopingPlayer2.isPlaying) {
								AudioPlayer.instance.StopPlayingSfxLoop2();
							}
						}
					}
				}
			}
		}
		StartCoroutine(MakeStopCharAnimationAfter(0.3f));
	}

	IEnumerator MakeStopCharAnimationAfter(float time) {				//0.3f covers done by toy particles time
		yield return new WaitForSeconds(time);
		if (ToyFollow.instance != null) {
			ToyFollow.instance.StopToyEmotion(this);
		}
		ToyFollow.instance.DeleteFromMainToysList(gameObject);
		yield return null;
	}

	public void SetDrown() {
		if (ToyFollow.instance != null) {
			ToyFollow.instance.DeleteOneToy(gameObject);
		}
		needToDrown = true;
		touchObj.SetActive(false);
		// Deactivating touchObj takes the toy out of play for touch, and destruction waits for the
		// toy particles' lifetime.
		StartCoroutine(DestroyAfter(toyParticles.startLifetime));
	}

	public void WaterForce(Vector3 collisionPos) {									//for water particles collision
		if (inWater) {
			Vector2 fallForce = Vector2.up * -30;
			// Pushes only a floating toy, downward by 30 units on each water-drop collision.
			rigidbody2D.AddForce(fallForce);
		}
	}

	/// <summary>
	/// With minY -7 and maxY 2.3: a release at -8 goes to fall-and-destroy; an armed release at 1
	/// lands at -1; an armed release at 5 lands at 2.3; an unarmed release at 3 arms the splash and
	/// lands at 2.3; an unarmed release at 0 lands at once.
	/// </summary>
	private void CalculateFallInWaterY() {
		rigidbody2D.gravityScale = startGravityScale;
		if (gameObject.transform.position.y < minY) {
			needToFallInWater = false;
			needFallAndDestroy = true;
		} else {
			needToFallInWater = true;
			needFallAndDestroy = false;
			toFallInWaterY = gameObject.transform.position.y;
			if (needToSplash) {
				lastPosition = gameObject.transform.position;
				if (toFallInWaterY > maxY) {
					toFallInWaterY = maxY;
				} else {
					if (toFallInWaterY < minY) {
						toFallInWaterY = minY;
					} else {
						toFallInWaterY -= 2;
					}
				}

			} else {
				if (toFallInWaterY > maxY) {					//remove this condition and one next if need to lover down needToFallInWater area
					needToSplash = true;
					lastPosition = gameObject.transform.position;
					toFallInWaterY = maxY;
				} else {
					if (toFallInWaterY < minY) {
						toFallInWaterY = minY;
					}
				}
			}
		}
	}

	private void FallAndDestroy() {
		// Set only by a release below minY; the toy leaves ToyFollow and is destroyed after the
		// particle lifetime.
		if (needFallAndDestroy) {
			if (ToyFollow.instance != null) {
				ToyFollow.instance.DeleteOneToy(gameObject);
			}
			StartCoroutine(DestroyAfter(toyParticles.startLifetime));
		}
	}
	private IEnumerator DestroyAfter(float time) {						//this fly is almost deleted, wait for it to be out of view, then really destroy
		yield return new WaitForSeconds(time);

		// The toy is taken off the reorder list before Destroy, so SortDragableObjects stops
		// reordering it.
		if (SortDragableObjects.instance != null) {
			SortDragableObjects.instance.RemoveFromReorderList(gameObject);
		}

		Destroy(gameObject);
		yield return null;
	}



//Object ordering section
	protected override void SetDefaultSortingOrder() { }					//used for opimisation

	protected override void ApplyDefaultSortingOrder() { }					//used for opimisation

	protected override void ApplyInAirSortingOrder() { }					//used for opimisation

	/// <summary>
	/// The renderer array and the order array are matched by index, so inWaterSortingOrders needs
	/// at least as many entries as toySpriteRenderers.
	/// </summary>
	private void InWaterSortingOrder() {
		for (int i = 0; i < toySpriteRenderers.Length; i++) {
			if (toySpriteRenderers[i].sortingOrder != inWaterSortingOrders[i]) {
				toySpriteRenderers[i].sortingOrder = inWaterSortingOrders[i];
			}
		}

		tmpPosition = gameObject.transform.position;
		tmpPosition.z = onGroundZOrder;
		gameObject.transform.position = tmpPosition;
	}

	/// <summary>
	/// Mirrors InWaterSortingOrder using the in-air orders and the in-air depth.
	/// </summary>
	private void InAirSortingOrder() {
		for (int i = 0; i < toySpriteRenderers.Length; i++) {
			if (toySpriteRenderers[i].sortingOrder != inAirSortingOrders[i]) {
				toySpriteRenderers[i].sortingOrder = inAirSortingOrders[i];
			}
		}

		tmpPosition = gameObject.transform.position;
		tmpPosition.z = inAirZOrder;
		gameObject.transform.position = tmpPosition;
	}

//Interface section
	public Vector3 LowestPosition {												//for SortDragableObjects.cs
		// DoDrowning compares this point's y with minYToBeginDrown, -7.3, so sinking depends on
		// the marker object rather than on the toy's pivot.
		get { return _lowestPositionGameObject.transform.position; }
	}

	/// <summary>
	/// These explicit interface members forward to the MouseOver and MouseExit reachable on this
	/// class.
	/// </summary>
	void TouchableInterface.MouseOver(Vector3 InputPosition) { MouseOver(InputPosition); }

	void TouchableInterface.MouseExit(Vector3 InputPosition) { MouseExit(InputPosition); }
}
