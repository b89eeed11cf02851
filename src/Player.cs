/*
 * Drives one player figure on the grid. Update turns swipes and arrow keys into queued directions,
 * walks one unit per direction and reports the reached cell to the main camera through breakCube
 * and then checkGameStatus. die starts a delayed fall that ends in a game-over message and
 * destruction, while playKillParticle fades the renderers out and then sends a message back to the
 * level screen. The flags falling, locked, finished and introAnimationWaiting gate input, and
 * pInfo's grid coordinates track the local position. An idle animation and breathing sounds play
 * after a stretch without moves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Player : MonoBehaviour {

	/**
	 * dieParticle
	 */
	public ParticleSystem dieParticle;

	/**
	 * bearRenderer
	 */
	public MeshRenderer bearRenderer;

	/**
	 * playerRenderers
	 */
	public List<SkinnedMeshRenderer> playerRenderers = new List<SkinnedMeshRenderer>();

	/**
	 * playerInfo
	 */
	public PlayerInfo pInfo = new PlayerInfo();

	/**
	 * falling
	 */
	public bool falling = false;

    public float tumblingDuration = 0.2f;

	[Range(0, 10)]
	public float fallSpeed = 0.1f;

	/**
	 * stopFallPosition
	 */
	private float stopFallPosition = -50.0f;

	/**
	 * restartFallPosition
	 */
	private float restartFallPosition = -10.0f;  

	/**
	 * locked
	 */
	public bool locked = false;
	
	/**
	 * finsihed
	 */
	public bool finished = false;

	/**
	 * introAnimation
	 */
	public bool introAnimationWaiting = true;

	/**
	 * touch tolerance
	 */
	private float touchTolerance = 10.0f;

	[Range(0, 10)]
	public float walkSpeed = 1.5f;

    public float difference = 1f;
	/**
	 * startPosition
	 */
	private Vector3 startPosition;
	/**
	 * endPosition
	 */
	private Vector3 endPosition;
	/**
	 * walking
	 */
	private bool walking = false;
	/**
	 * fallDelay
	 */
	[Range(0, 10)]
	public float fallDelay = 1f;
	/**
	 * fallDelayTotal
	 */
	private float fallDelayTotal = 0.0f;
	/**
	 * dir
	 */
	private Vector3 dir = Vector3.zero;
    
    /**
     * queue
     */
    private List<Vector3> moveQueue = new List<Vector3>();


	/**
	 * playerAnim
	 */
	private Animator playerAnim;
	private static string WALK_ANIM_KEY = "runAndStop";
	private static string STOP_ANIM_KEY = "stopRunning";
	private static string FALLING_ANIM_KEY = "falling";
	private static string IDDLE_ANIM_KEY = "iddle";
	private static string DIE_ANIM_KEY = "die";

	/**
	 * playerFadeOut
	 */
	private bool playerFadeOut = false;
	private float playerFadeOutDuration;

	/**
	 * hidePlayerAnim
	 */
	private bool hidePlayerAnim = false;
	private float hideplayerAnimationDelay;

	/**
	 * dieAnimationPlaying
	 */
	private bool dieAnimationPlaying = false;

	/**
	 * audio sources
	 */
	private AudioSource dieAudio;
	private AudioSource walkAudio;
	private AudioSource breathAudio;

	private bool iddlePlay = true;

	private float waitingTotal = 0.0f;
	private float waitMaxTime = 5.0f;

    public bool connectedCube;
    public string connectedCubeCode;
    public int connectedCubeNumber;

  
	// Use this for initialization
	void Start () {
		// Audio sources are taken by component order: the first is the death sound, the second
		// walking and the third breathing, so the object needs at least three.
		AudioSource[] audios = GetComponents<AudioSource>();
		playerAnim = GetComponent<Animator>();
		dieAudio = audios[0];
		walkAudio = audios[1];
		breathAudio = audios[2];
	}
	
	// Update is called once per frame
	void Update () {

		// Once falling or finished, idle playback stays off; nothing here turns it back on.
		if(falling || finished) {
			iddlePlay = false;
		}
        
		// While the intro runs, the idle timer is held at zero, so the idle animation cannot start
		// during it.
		if(introAnimationWaiting) {
			waitingTotal = 0.0f;
		}

		// Input is only collected while the player can act; moves already queued still drain
		// below, one per finished step.
		if(!falling && !locked && !finished && !introAnimationWaiting) {
			if(Input.GetButtonDown("Fire1")) {
				startPosition = Input.mousePosition;
			}
			if(Input.GetButtonUp("Fire1")) {
				endPosition = Input.mousePosition;
				dir = recognizeDirection();
                if(dir != Vector3.zero) {
                    moveQueue.Add(dir);
                }
			} 

            if(Input.GetKeyDown(KeyCode.LeftArrow)) {
                moveQueue.Add(Vector3.left);
            }

            if(Input.GetKeyDown(KeyCode.RightArrow)) {
                moveQueue.Add(Vector3.right);
            }

            if(Input.GetKeyDown(KeyCode.UpArrow)) {
                moveQueue.Add(Vector3.forward);
            }

            if(Input.GetKeyDown(KeyCode.DownArrow)) {
                moveQueue.Add(Vector3.back);
            }
        }

		// falling program
		if(falling) {
			// The fall waits until fallDelay seconds have built up; after that, each frame moves
			// the player a fraction fallSpeed * 0.01 * deltaTime of the remaining distance toward
			// y = -100.
			if(fallDelayTotal >= fallDelay) {

				Vector3 pos = new Vector3(transform.position.x, -100.0f, transform.position.z);
				transform.position = Vector3.Lerp(transform.position, pos, fallSpeed * 0.01f * Time.deltaTime);

				// falling done
				if(transform.position.y <= stopFallPosition)  {
					falling = false;
					Destroy(transform.gameObject);
				}

				// From -10 down, the game-over message is sent on every frame until the object
				// reaches -50 and is destroyed.
				if(transform.position.y <= restartFallPosition) {
					Camera.main.SendMessage("gameOverPlayerFalled", string.Empty);
				}

			}
			fallDelayTotal += Time.deltaTime;

			// stop walking sound
			if(walkAudio.isPlaying) {
				walkAudio.Stop();
			}

		}

		// difference starts at 1 for each step and shrinks by the distance moved, so one unit is
		// walked: at walkSpeed 1.5 and 60 frames per second each frame covers 0.025, about 40
		// frames in all.
		if(walking) {
			if(!falling) {
				float step = Time.deltaTime;
                difference -= step * walkSpeed;
				transform.Translate(Vector3.forward * step * walkSpeed, Space.Self);
				setExactPosition();
                if(difference <= 0) {
                    // The snap removes the last frame's overshoot and puts y at 0.5.
                    transform.localPosition = roundIt(transform.localPosition);
                    stopWalking();
                }

			} else {
				stopWalking();	
			}

		} else {
            // Finishing or locking throws away queued moves and stops the walk animation and
            // sound.
            if(finished || locked) {
                if(moveQueue.Count > 0) {
                    moveQueue.Clear();
                    stopCharWalkingAnimation();
                    walkAudio.Stop();
                }
            }
			// Queued moves are taken in arrival order, one per completed step.
			if(!falling && moveQueue.Count > 0) {
                Vector3 direction = moveQueue[0];
                moveQueue.RemoveAt(0);
                startWalking(direction);
			} 
		}

		// player fade out process
		if(playerFadeOut) {
			playerFadeOutDuration -= Time.deltaTime;

			// After the 2.5 seconds set by playKillParticle, the camera is told to return to the
			// level screen.
			if(playerFadeOutDuration <= 0.0f) {
				playerFadeOut = false;
				Camera.main.SendMessage("goGameToLevel", 0.0f);
			}
		}

		// playerAnimation process
		if(hidePlayerAnim) {
			if(hideplayerAnimationDelay > 0.0f) {
				hideplayerAnimationDelay -= Time.deltaTime;
			} else {
				// For small frame times atan(deltaTime) is close to deltaTime, so 0.02 gives about
				// 0.019997 and alpha falls by roughly one per second.
				float alphaStep = Mathf.Atan(Time.deltaTime);

				foreach(SkinnedMeshRenderer tmpPlayerPartPlayerRenderer in playerRenderers) {
					Material tmpPlayerPartMaterial = tmpPlayerPartPlayerRenderer.materials[0];
					tmpPlayerPartMaterial.color = new Color(tmpPlayerPartMaterial.color.r,tmpPlayerPartMaterial.color.g, tmpPlayerPartMaterial.color.b,tmpPlayerPartMaterial.color.a - alphaStep);
					// Fading stops once any player part reaches zero alpha; the bear material is
					// faded by the same step but is not checked.
					if(tmpPlayerPartMaterial.color.a <= 0) {
						hidePlayerAnim = false;
					}
				}
				Material tmpBearMaterial = bearRenderer.materials[0];
				tmpBearMaterial.color = new Color(tmpBearMaterial.color.r, tmpBearMaterial.color.g, tmpBearMaterial.color.b, tmpBearMaterial.color.a - alphaStep);

			}
		}

		// check waiting time
		waitingTotal += Time.deltaTime;
		// After 5 seconds without a move the idle plays; playWaitingIddle sets the timer to -3, so
		// repeats come every 8 seconds.
		if(iddlePlay) {
			if(waitingTotal > waitMaxTime) {
				// iddle
				playWaitingIddle();
			}
		}

    }

	public void die() {
		// The fall itself runs in Update; this only sets the flag and starts the sound and the
		// animation.
		falling = true;
		playKillSound();
		startCharFallingAnimation();
	}

    public void moveToTransferDestination(Vector3 dest) {
		// Grid row is the negated z and column is x, matching the platform layout; the int cast
		// truncates toward zero before the negation, so z = -2 gives row 2.
		pInfo.beforeX = (int)transform.localPosition.z * -1;
		pInfo.beforeY = (int)transform.localPosition.x;
        transform.localPosition = dest;
		pInfo.x = (int)transform.localPosition.z * -1;
		pInfo.y = (int)transform.localPosition.x;
    }

	/**
	 * recognize direction
	 */
	private Vector3 recognizeDirection() {
		// Only diagonal swipes count: both axis moves must exceed touchTolerance, 10 pixels. From
		// (100, 100) to (60, 150), dx = -40 and dy = 50, which gives forward; up-right gives
		// right, down-left gives left and down-right gives back, while a swipe of (-80, 2) gives
		// zero, which Update does not queue.
		float differenceX = endPosition.x - startPosition.x;
		float differenceY = endPosition.y - startPosition.y;

		float differenceXAbs = (differenceX < 0.0f) ? differenceX * -1.0f : differenceX ;
		float differenceYAbs = (differenceY < 0.0f) ? differenceY * -1.0f : differenceY ;

		if(differenceXAbs > touchTolerance && differenceYAbs > touchTolerance) {
			if(differenceX < 0.0f) {
				// left
				if(differenceY > 0.0f) {
					return Vector3.forward;
				}
				return Vector3.left;
			} else {
				// right
				if(differenceY > 0.0f) {
					return Vector3.right;
				} 
				return Vector3.back;
			}
		}
		return Vector3.zero;
	}

	/**
	 * start going forward
	 */ 
	
	public void startWalking(Vector3 direction) {

		// The starting cell is stored before turning, so pInfo keeps where this step began.
		pInfo.beforeX = (int)transform.localPosition.z * -1;
		pInfo.beforeY = (int)transform.localPosition.x;

		turnPlayer(direction);
		walking = true; 
        // Resetting difference to 1 makes Update walk exactly one unit in the facing direction.
        difference = 1;
        startCharWalkingAnimation();

		// The walk sound starts only when sound is on and it isn't already playing, so it carries
		// on across queued steps.
		if(walkAudio.isPlaying == false && SoundController.audioSoundOpen) {
			walkAudio.Play();
		}

	}

	/**
	 * stop going forward
	 */ 
    public void stopWalking() {
        walking = false;
		// breakCube is sent before checkGameStatus, and both receive pInfo with the reached cell.
		Camera.main.SendMessage("breakCube", this.pInfo);
		setExactPosition(); 
		Camera.main.SendMessage("checkGameStatus", pInfo);

        // With more moves queued, the walk animation and sound keep running into the next step.
        if(moveQueue.Count == 0) {
		    stopCharWalkingAnimation();
			walkAudio.Stop();
		}

		// Each completed step restarts the idle timer.
		waitingTotal = 0.0f;

    }

	public void setExactPosition() {
		// Rounding maps mid-step positions to the nearest cell: z = -2.6 rounds to -3, giving row
		// 3.
		pInfo.x = (int)Mathf.Round(transform.localPosition.z) * -1;
		pInfo.y = (int)Mathf.Round(transform.localPosition.x);
	}

	/**
	 * start char walking animation
	 */
	private void startCharWalkingAnimation() {
		playerAnim.SetTrigger(WALK_ANIM_KEY);
	}


	/**
	 * start char falling animation
	 */
	private void startCharFallingAnimation() {
		playerAnim.SetTrigger(FALLING_ANIM_KEY);
	}

	/**
	 * stop char walking animation
	 */
	private void stopCharWalkingAnimation() {
		playerAnim.SetTrigger(STOP_ANIM_KEY);
	}

    public Vector3 roundIt(Vector3 vec) {
        return new Vector3(Mathf.Round(vec.x), 0.5f, Mathf.Round(vec.z));
    }

	/**
	 * turn player forward
	 */
	public void turnPlayer(Vector3 direction) {
		// Yaw follows the move: left is -90, right 90, back 180 and forward 0; any other vector
		// leaves the rotation as it is.
		if(direction == Vector3.left) {
			transform.localRotation = Quaternion.Euler(0, -90, 0);
		}
		else if(direction == Vector3.right) {
            transform.localRotation = Quaternion.Euler(0, 90, 0);
		}
        else if(direction == Vector3.back) {
            transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
        else if(direction == Vector3.forward) {
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
	}

	/**
	 * playKillParticle
	 */
	public void playKillParticle() {
		// The flag makes this run once; later calls do nothing.
		if(!dieAnimationPlaying) {
			dieAnimationPlaying = true;
			playerAnim.SetTrigger(DIE_ANIM_KEY);
			playerFadeOut = true;
			playerFadeOutDuration = 2.5f;
			hidePlayer();
		}
	} 

	/**
	 * hidePlayer
	 */
	public void hidePlayer() {
		// set material shader
		foreach(SkinnedMeshRenderer tmpPlayerPartRenderer in playerRenderers) {
			// Switching to a transparent shader lets the alpha changes made in Update show.
			tmpPlayerPartRenderer.material.shader = Shader.Find("Transparent/Diffuse");
		}
		bearRenderer.material.shader = Shader.Find("Transparent/Diffuse");
		hidePlayerAnim = true;
		hideplayerAnimationDelay = 2.0f;
	}	

	/**
	 * stopPlayer
	 */
	public void stopPlayer() {
		moveQueue.Clear();
		// play idle animation
		stopCharWalkingAnimation();
		walkAudio.Stop();
	}

	/**
	 * vector 2 -> vector3 converters
	 */
	public Vector3 vector2ToVector3(Vector2 vec) {
		return new Vector3(vec.x, vec.y, 0);
	}

	/**
	 * audio play functions
	 */

	/**
	 * playKillSound
	 */
	public void playKillSound() {
		if(SoundController.audioSoundOpen) {
			dieAudio.Play();
		} 
	}

	/**
	 * playWaitingAnimation
	 */
	public void playWaitingIddle() {
		// Setting -3 rather than 0 adds three seconds before the next idle can trigger.
		waitingTotal = -3.0f;
		playerAnim.SetTrigger(IDDLE_ANIM_KEY);

		if(SoundController.audioSoundOpen) {
			StartCoroutine(PlayAudio(3));
		} 
	}

	/**
	 * playWaitingAudio
	 */
	IEnumerator PlayAudio(int times) {
		// Plays the breathing clip the given number of times back to back, waiting one clip length
		// between starts.
		for(int i = 0; i < times; i ++) {
			breathAudio.Play();
			yield return new WaitForSeconds(breathAudio.clip.length);
		}
	}
}
