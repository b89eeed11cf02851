/*
 * Runs one cube's lifecycle frame by frame: a countdown for timer cubes, a fade-and-sink break
 * when falling, a rise-then-drop kill animation, and a fade-in-place hide. Public methods such as
 * breakCube, killPlayer and hideCube only set flags and values, and Update acts on falling,
 * killing and cubeHideAnim until the fade destroys the object once its alpha reaches zero. Events
 * go to the main camera through SendMessage. CubeInfo holds the per-cube data, including health
 * and remaining time.
 */
using UnityEngine;

public class Cube : MonoBehaviour
{
	public CubeInfo cubeInfo = new CubeInfo();
	
	public ParticleSystem bornParticle;
	public ParticleSystem killParticle;
	public ParticleSystem doubleCubeChangeParticle;
	public ParticleSystem transportEnterParticle;
	public ParticleSystem transportExitParticle;
	public ParticleSystem playerLockParticle;
	public ParticleSystem finishParticle;

	public GameObject tutorialArrow;
	public bool falling;
	public bool isDied;
	public Vector3 killPosition;
	public bool killing;
	public float upDistance = 0;
	public float upDelay = 0;
	public bool introAnimationWaiting = true;
	public bool goUp = true;
	float speed = 0.1f;
	float fadeOutAnimationDuration = 1f;
	float stopFallPosition = -50;
	float downSpeed=0;

	public GameObject lifeTimeObject;
	TextMesh lifeTimeText;
	public Font timerFont;
	Material cubeMaterialRenderer;
	bool cubeHideAnim = false;
	public AudioSource cubeAudio;

	void Start ()
	{

		// Reading .material gives this renderer its own material instance, so the alpha fade
		// changes only this cube.
		cubeMaterialRenderer = GetComponent<MeshRenderer> ().material;
		if(cubeInfo.cubeCode=="tm"){
			lifeTimeText = lifeTimeObject.GetComponent<TextMesh> ();
			lifeTimeText.text = cubeInfo.timeRemain.ToString("0");
		}
		if(cubeInfo.cubeCode=="t" || cubeInfo.cubeCode=="b" || cubeInfo.cubeCode=="d"|| cubeInfo.cubeCode=="rm" || cubeInfo.cubeCode=="n" || cubeInfo.cubeCode=="l")
		{
			cubeAudio = GetComponent<AudioSource>();
			// Audio data is loaded ahead only when it is neither loaded nor loading, so a later
			// play does not wait for it.
			if(cubeAudio.clip.loadState != UnityEngine.AudioDataLoadState.Loaded && cubeAudio.clip.loadState !=   UnityEngine.AudioDataLoadState.Loading  ) 
				cubeAudio.clip.LoadAudioData();

		}
			
	}

	void Update ()
	{
		
		if (falling) {
			breakFadingOut (false);
		} else {
			// The countdown pauses during the intro animation and while a kill animation runs.
			if(cubeInfo.isTimer && !introAnimationWaiting && !killing)
			{	if(cubeInfo.timeRemain > 0){
					cubeInfo.timeRemain -= Time.deltaTime;
					lifeTimeText.text = cubeInfo.timeRemain.ToString("0");
					
				}
				else{ 
					
					// At zero the cube takes the same sink-and-fade path as a broken cube. The
					// transparent shader makes the alpha fade visible, and the camera is told to
					// drop this cube by its real code.
					lifeTimeText.gameObject.SetActive(false);
					falling = true;
					GetComponent<MeshRenderer> ().material.shader = Shader.Find("Transparent/Diffuse");
					Camera.main.SendMessage("clearCubeFromObjects", cubeInfo.cubeRealCode);
				}

			}
		}
		if (cubeInfo.isTimer && !introAnimationWaiting) {
			lifeTimeText.text = cubeInfo.timeRemain.ToString ("0");
		}
		if (killing) {
			if (goUp) {
				// The step shrinks as upDistance falls. With upDistance 5 it is atan(0.625), about
				// 0.56, plus the frame time; near zero it is about the frame time alone. The same
				// step is the Lerp fraction for shrinking toward scale 0.2.
				float upStep = Mathf.Atan(upDistance/8 ) + Time.deltaTime ;

			
			
				transform.Translate (Vector3.up * upStep);
				transform.localScale =  Vector3.Lerp(transform.localScale, Vector3.one*0.2f, upStep);

				upDistance -= upStep;
				if (upDistance <= 0) {
					goUp = false;
					Camera.main.SendMessage("playOlumAsagiSound");

					
					
					GetComponent<MeshRenderer> ().material.shader = Shader.Find("Transparent/Diffuse");
					var cubeMaterial = GetComponent<MeshRenderer> ().materials [0];
					
					// Alpha 0 keeps the cube invisible while it moves down to killPosition.
					cubeMaterial.color = new Color (cubeMaterial.color.r, cubeMaterial.color.g, cubeMaterial.color.b, 0);
				}
			} else {
				// Once upDelay (0.3 s from killPlayer) runs out, downSpeed grows by 4 per second,
				// so the Lerp fraction reaches 1 after about a quarter second. The kill ends
				// within 0.05 units.
				if(upDelay <= 0 ){
					
					downSpeed += Time.deltaTime * 4;
					transform.position = Vector3.Lerp (transform.position, killPosition, downSpeed);
					if(Vector3.Distance(killPosition, transform.position) < 0.05f )
					{	killing = false;
						Camera.main.SendMessage("killPlayerAnimation");
					}
				
				}
				else
					upDelay-= Time.deltaTime;
				
					
			}

		}
		if (cubeHideAnim)
			breakFadingOut (true);
	}

	public void activate ()
	{
		transform.gameObject.SetActive (true);
		bornParticle.Play ();
	}

	public void breakCube (int health)
	{
		// Damage below current health is subtracted. Anything else sets health to 0 and starts the
		// fall. For example, health 2 hit by 1 leaves 1, and a second hit of 1 breaks the cube.
		if (cubeInfo.health > health) {
			cubeInfo.health -= health;
		} else {
			GetComponent<MeshRenderer> ().material.shader = Shader.Find("Transparent/Diffuse");
			falling = true;
			isDied = true;
			cubeInfo.health = 0;
			if(cubeInfo.cubeCode=="l")
			{
				stopLockAnimation();
			}
		}
	}

	void breakFalling ()
	{
		var pos = new Vector3 (transform.position.x, -100, transform.position.z);
		transform.position = Vector3.Lerp (transform.position, pos, speed * Time.deltaTime);
		transform.Rotate (new Vector3 (0, 150 * Time.deltaTime, 0));
		if (transform.position.y <= stopFallPosition) {
			falling = false;
			Destroy (transform.gameObject);
		}
	}

	/// <summary>
	/// With hide true the cube fades in place, otherwise it also sinks toward y -30. Alpha drops by
	/// 1/fadeOutAnimationDuration per second, so an opaque cube is destroyed after about one
	/// second.
	/// </summary>
	void breakFadingOut (bool hide)
	{
		if (!hide) {
			var pos = new Vector3 (transform.position.x, -30, transform.position.z);
			transform.position = Vector3.Lerp (transform.position, pos, speed * Time.deltaTime);
		}
		
		cubeMaterialRenderer.color = new Color (cubeMaterialRenderer.color.r, cubeMaterialRenderer.color.g, cubeMaterialRenderer.color.b, cubeMaterialRenderer.color.a - (Time.deltaTime / fadeOutAnimationDuration));
		if (cubeMaterialRenderer.color.a <= 0) {
			falling = false;
			cubeHideAnim = false;
			Destroy (transform.gameObject);
		}
	}
	
	public void changeDoubleCubeMaterial()
	{
		// The particle plays only above health 1, but the shared material is swapped in every
		// case.
		if (cubeInfo.health > 1) {
			doubleCubeChangeParticle.Play ();
		
		}
	
		Material mat = Resources.Load ("objects/Materials/Untitled-1", typeof(Material)) as Material;
		Renderer rend = transform.GetComponent<Renderer>();
		rend.sharedMaterial = mat;

	}

	public void killPlayer(  )
	{
		// Resets every kill value so the animation restarts: it rises 5 units, waits 0.3 s, then
		// drops.
		killing = true;
		goUp = true;
		upDistance = 5;
		upDelay=0.3f;
		downSpeed = 0;
		killParticle.Play();
		Camera.main.SendMessage ("playOlumYukariSound");
	}

	public void playLockAnimation()
	{
			
		playerLockParticle.gameObject.SetActive (true);
		playerLockParticle.Play ();

		
	}

	public void stopLockAnimation()
	{
		
		playerLockParticle.gameObject.SetActive (false);
		playerLockParticle.Stop ();
	}

	public void hideCube()
	{
		GetComponent<MeshRenderer> ().material.shader = Shader.Find("Transparent/Diffuse");
		cubeHideAnim = true;
	}

	public void showArrow()
	{
		tutorialArrow.SetActive (true);
	}
	
	public void hideArrow()
	{
		tutorialArrow.SetActive (false);
	}
}

public class CubeInfo
{
	public string cubeRealCode;
	public string cubeCode;
	public int cubeNumber ;
	public bool cubeConnected;
	public string cubeConnectedCode ;
	public int cubeConnectedNumber;
	public bool isTimer;
	public float totalTime;
	public float timeRemain;
	/// <summary>
	/// With the default of 1, a single breakCube(1) breaks the cube.
	/// </summary>
	public int health = 1;
}
