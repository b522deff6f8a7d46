/*
 * Shakes the main camera's local position around a stored rest point, either as a single decaying
 * burst or as a constant loop that is later faded out. Both share the intensity, decay and
 * rest-position fields, and Update runs the loop in preference to the single shake.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {

	public static CameraManager instance;
	private Transform from;

	private Vector3 nowPosition;

	private bool isShake;
	private bool isShakeLoop;
	private bool isShakeLoopEnd;

	private float shakeIntensity;
	private float shakeDecay;

	void Awake () {
		instance = this;
	}

	void Start(){
		from = transform.parent.FindChild ("Main Camera").transform;
	}

	public void InitShake(){
		// Ignored while any shake runs, so the rest point is never captured from a displaced
		// position.
		if (!isShake && !isShakeLoop) {
			
			nowPosition = from.localPosition;
			// Intensity drops 0.01 per frame, so the burst lasts about 20 frames before the camera
			// snaps back.
			shakeIntensity = .2f;
			shakeDecay = .01f;

			isShake = true;

		}
	}

	public void InitShakeLoop(float intensity){

		// Captures the rest position here, unless a shake already holds it, so that a displaced
		// position does not become the new rest point.
		if (!isShake && !isShakeLoop) {
			nowPosition = from.localPosition;
		}
		shakeIntensity = intensity;
		shakeDecay = 0;
		isShakeLoop = true;
	}

	public void InitShakeLoopEnd(){
		isShakeLoopEnd = true;
		// Turns the loop into a fade of about 15 frames at 0.01 per frame.
		shakeIntensity = .15f;
		shakeDecay = .01f;
	}

	void Update () {

		if (isShakeLoop) {
			ShakeLoop ();
		} else if (isShake) {
			ShakeOnce();
		}
	}

	void ShakeOnce(){
		if (shakeIntensity > 0) {
			from.localPosition = nowPosition + Random.insideUnitSphere * shakeIntensity;
			shakeIntensity -= shakeDecay;
		} else if (isShake) {
			from.localPosition = nowPosition;
			isShake = false;
		}
	}

	void ShakeLoop(){
		if (!isShakeLoopEnd) {
			from.localPosition = nowPosition + Random.insideUnitSphere * shakeIntensity;
		} else {
			if (shakeIntensity > 0) {
				from.localPosition = nowPosition + Random.insideUnitSphere * shakeIntensity;
				shakeIntensity -= shakeDecay;
			} else if (isShakeLoop) {
				from.localPosition = nowPosition;
				isShakeLoop = false;
				isShakeLoopEnd = false;
			}
		}
	}
}
