/*
 * Controls one grid piece. Its x and y cell index map to a world position, and moveTo starts an
 * accelerating slide along one axis to a target coordinate. Update moves the piece, snaps it onto
 * the target, allows at most one damped bounce and then marks it ready. While idle it plays random
 * character clips, or makes a one-time crying roll after isGameOver.
 */
using System;

using UnityEngine;

public class piece : MonoBehaviour {
	public static bool isGameOver = false;

	// y is the row(line) and x is the col.
	public int x; // x-index in the grid
	public int y; // y-index in the grid
	
	
	private float speed;

	const float dampfactor = 0.08f;	

	enum pieceState {
		ready,
		moving,	
	}
	
	public ItemType type;
	public ItemType orgType;
	public int vertexIndex = -1;
	
	float accel = 24.5f ;

	float targetValue;
	SM_Direction moveDir = SM_Direction.DirDown;
	
	pieceState state = pieceState.ready;
	
	float nextAnimTime = 0.0f;
	
	const float threshold = 0.5f;
	
	bool isBounceEnable = true;
	bool bAutoAnimation = true;

	bool iscrying = false;
	
	const int maxbouncetimes = 2;
	
	int bouncetimes;
	
	tk2dAnimatedSprite m_anim;
	
	/// <summary>
	/// Falls by one per moveTo and rises by one per arrival. It therefore returns to its earlier
	/// value once every started move has settled, provided moveTo isn't called on a piece that is
	/// still moving.
	/// </summary>
	public static int readycount = 0;
	
	public void SetAutoAnimationOff() {
		tk2dAnimatedSprite anim = GetComponent<tk2dAnimatedSprite>();				
		if (anim) {
			anim.Play(1);
		}
		bAutoAnimation = false;
	}
	
	 void OnAudioVolumeChange (float volume) {
		// Sound plays at dampfactor (0.08) times the given volume.
		if (audio != null)
			audio.volume = dampfactor * volume;
	}
 
	void Awake () {
		m_anim = GetComponent<tk2dAnimatedSprite>();
	}
	
	void Start () {
		
		if (isGameOver) {
			isGameOver = false;	
		}
		
		
		// Integer Range gives a first idle clip after 3 to 9 whole seconds; later ones wait 5 to
		// 10 s.
		nextAnimTime= Time.realtimeSinceStartup + UnityEngine.Random.Range(3,10);
		accel = 24.5f* 1.6f;
		
		OnAudioVolumeChange (GameSettings.SoundVolume);
		AudioMasterController.volChangeEvent+= OnAudioVolumeChange;

	}

	void OnDestroy () {
		// Unsubscribing keeps the static event from calling into destroyed pieces.
		AudioMasterController.volChangeEvent-= OnAudioVolumeChange;
	}

	void Update () {
		// Hidden pieces neither move nor animate; a move in progress resumes when the piece is
		// shown again.
		if (!renderer.enabled)
			return;
		
		if (LevelLogic.GetDirection() == SM_Direction.DirDown) {
			transform.rotation = Quaternion.identity;
		} else {
			transform.rotation = AccelUtility.getQuantizedRotation(transform.rotation);
		}

		if (state == pieceState.moving) {
			// delta uses the speed from before this frame's acceleration. With accel at 39.2 from
			// Start, speed after 0.1 s of sliding is about 3.9.
			float delta = Time.deltaTime * speed;
			speed += accel * Time.deltaTime;
			
			// Only item types ordered before Wire in ItemType get character clips.
			if (type < ItemType.Wire && m_anim != null)
				m_anim.Play(3);
			
			
			bool ready = false;
			bool bounceevent = false;
			
			
			if (moveDir == SM_Direction.DirDown) {
				if (transform.position.y - delta <= targetValue) {
					if (speed > threshold && isBounceEnable) {
						bounceevent = true;						
					} else {
						ready = true;	
					}
					
					transform.position = new Vector3(transform.position.x, targetValue,transform.position.z);
				} else {
					transform.position = new Vector3(transform.position.x, transform.position.y - delta,transform.position.z);
				}
			} else if (moveDir == SM_Direction.DirUp) {
				if (transform.position.y + delta >= targetValue) {
					if (speed > threshold && isBounceEnable) {
						bounceevent = true;
					} else {
						ready = true;	
					}
										
					transform.position = new Vector3(transform.position.x, targetValue,transform.position.z);
				} else {
					transform.position = new Vector3(transform.position.x, transform.position.y + delta,transform.position.z);
				}
			}  else if (moveDir == SM_Direction.DirLeft) {
				if (transform.position.x - delta <= targetValue) {
					if (speed > threshold && isBounceEnable) {
						bounceevent = true;
					} else {
						ready = true;	
					}
										
					transform.position = new Vector3(targetValue, transform.position.y,transform.position.z);
				} else {
					transform.position = new Vector3(transform.position.x - delta, transform.position.y,transform.position.z);
				}
			}  else if (moveDir == SM_Direction.DirRight) {
				if (transform.position.x + delta >= targetValue) {
					if (speed > threshold && isBounceEnable) {
						bounceevent = true;
					} else {
						ready = true;	
					}
									
					transform.position = new Vector3(targetValue, transform.position.y,transform.position.z);
				} else {
					transform.position = new Vector3(transform.position.x + delta, transform.position.y,transform.position.z);
				}
			}
			
			
			// Arriving faster than threshold reverses speed at dampfactor, e.g. 5 becomes -0.4.
			// That pushes the piece back off the target until acceleration returns it. The second
			// arrival ends the move because maxbouncetimes is 2.
			if (bounceevent) {
				bouncetimes++;
				if (bouncetimes < maxbouncetimes) {
					speed = -speed * dampfactor;
					if (GameSettings.GetEnableMelody()) {
						audio.Play();
					}
				} else {
					ready = true;
				}
			}
			
			if (ready) {
				state = pieceState.ready;
				
				readycount++;
				speed = 0.0f;
				bouncetimes = 0;
				// The no-bounce setting lasts for one move only.
				isBounceEnable = true;
				
				if (GameSettings.GetEnableMelody()) {
					audio.Play();
				}
				
				// play idle
				if (type < ItemType.Wire && m_anim != null)
					m_anim.Play(1);
			}
		} else {
			if (isGameOver) {
				if (type < ItemType.Wire && iscrying == false) {
					if (UnityEngine.Random.Range(1,100) > 50)
					if (m_anim!= null)
					m_anim.Play(2);	
					// Set whether or not the clip played, so each piece gets a single roll with 49
					// chances in 99.
					iscrying = true;
				}
			} else {
				if (Time.realtimeSinceStartup > nextAnimTime) {
					if (type < ItemType.Wire) {
						if (bAutoAnimation) {
							if (m_anim != null) {
								// Random.Range(1, 100) returns 1 to 99. If the sprite has a Sleep
								// clip with id above 0, Sleep plays about 24% of the time, and
								// Wave plays about 19% of the rest.
								if (m_anim.GetClipIdByName("Sleep") > 0 && UnityEngine.Random.Range(1, 100) > 75) {
									m_anim.Play("Sleep");
									Invoke("WakeUpNormal", 4.0f);
								} else if (m_anim.GetClipIdByName("Wave") > 0 && UnityEngine.Random.Range(1, 100) > 80) {
									m_anim.Play("Wave");
								} else {
									m_anim.Play(0);
								}					
							}
							nextAnimTime= Time.realtimeSinceStartup + UnityEngine.Random.Range(5.0f,10.0f);		
						}
					}
				}				
			}
		}
	}
	
	void WakeUpNormal() {
		if (m_anim != null)
			m_anim.Play(0);	
	}
	
	public void moveToNoBounce(SM_Direction dir, float val) {
		isBounceEnable = false;
		moveTo(dir,val);
	}
	
	
	public void moveTo(SM_Direction dir, float val) {
		readycount--;
		state = pieceState.moving;
		moveDir = dir;
		targetValue = val;
	}
	
	public void moveToDestinatedPlaceNoBounce() {
		isBounceEnable = false;
		moveToDestinatedPlace();
	}
	
	public void moveToDestinatedPlace() {
		SM_Direction dir = SM_Direction.DirDown;
		Vector3 destPlace = getDestinatedPlace();
		float deltaX = Mathf.Abs(destPlace.x - transform.position.x) ;
		float deltaY = Mathf.Abs(destPlace.y - transform.position.y) ;
		
		// Moves along only the axis with the larger gap, with ties going vertical. E.g. from (1,3)
		// to (1,1) it goes DirDown to y 1, and the other coordinate is left unchanged.
		if (deltaX > deltaY) {
			if (destPlace.x > transform.position.x) {
				dir = SM_Direction.DirRight;
			} else {
				dir = SM_Direction.DirLeft;
			}
			moveTo(dir,destPlace.x);
		} else {
			if (destPlace.y > transform.position.y) {
				dir = SM_Direction.DirUp;
			} else {
				dir = SM_Direction.DirDown;
			}
			moveTo(dir,destPlace.y);
		}
		
		
	}
	
	public void setDestinatedPlace() {
		transform.position = getDestinatedPlace();
	}
	
	public void setFallPlace() {
		transform.position = getFallPlace();	
	}
	
	/// <summary>
	/// Uses the same column centre as getDestinatedPlace, at a fixed height.
	/// </summary>
	Vector3 getFallPlace() {
		return new Vector3(
			GameDefines.leftMargin + (x+0.5f) * GameDefines.perGridWidth, 
			2.53125f,0.0f
		);		
	}
	
	/// <summary>
	/// Cell centre: with leftMargin -1 and perGridWidth 0.5, column 2 gives x = -1 + 2.5 * 0.5 =
	/// 0.25.
	/// </summary>
	public Vector3 getDestinatedPlace() {
		return new Vector3(
			GameDefines.leftMargin + (x+0.5f) * GameDefines.perGridWidth,
			GameDefines.bottomMargin + (y+0.5f) * GameDefines.perGridHeight,0.0f
		);
	}
	

}
