/*
 * Fades this renderer's material alpha in or out at speed alpha units per second, after waiting
 * delay seconds. Endless without reverse restarts each fade from its start. Reverse switches
 * direction at each end. When not endless, the fade stops by setting finished.
 */
using UnityEngine;

public class FadeInOutAnimation : MonoBehaviour {

	public float delay = 0.0f;
	private bool delayFinished = false;

	[Range(0, 10)]
	public float speed = 1.0f;
	public bool fadeIn = true;
	private bool fadeInStart;
	public bool endless = true;
	public bool reverse = false;
	private bool reverseWorked = false;

	public bool finished = false;

	private Material material;
	private float currentTime;

	// Use this for initialization
	void Start () {
		fadeInStart = fadeIn;
		// Reading Renderer.material gives this object its own material instance, so alpha changes
		// do not reach other renderers using the same material.
		material = GetComponent<Renderer>().material;
		if (fadeInStart) {
			material.color = new Color(material.color.r, material.color.g, material.color.b, 0.0f);
		} else {
			material.color = new Color(material.color.r, material.color.g, material.color.b, 1.0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The delay counts only until it is used up; the fade starts the frame after currentTime
		// reaches delay.
		if (currentTime < delay && !delayFinished) {
			currentTime = currentTime + Time.deltaTime;
		} else {
			delayFinished = true;
		}

		float x = 0.0f;

		if (!finished && delayFinished) {
			if (fadeInStart) {
				x = material.color.a + speed * Time.deltaTime;
				if (x > 1.0f) {
					x = 1.0f;

					if (reverse) {
						fadeInStart = !fadeInStart;
						// With reverse and not endless, the first turn only sets reverseWorked, so
						// the fade stops after one full in-and-out cycle.
						if (!endless && reverseWorked) {
							finished = true;
						}
						reverseWorked = true;
					} else {
						if (endless) {
							x = 0.0f;
						} else {
							finished = true;
						}
					}
				}
			} else {
				x = material.color.a - speed * Time.deltaTime;
				if (x < 0.0f) {
					x = 0.0f;
					if (reverse) {
						fadeInStart = !fadeInStart;
						if (!endless && reverseWorked) {
							finished = true;
						}
						reverseWorked = true;
					} else {
						if (endless) {
							x = 1.0f;
						} else {
							finished = true;
						}
					}
				}
			}
			
			material.color = new Color(material.color.r, material.color.g, material.color.b, x);
		}
	}
}
