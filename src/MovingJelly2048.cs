/*
 * Animates an eye: the iris eases each frame toward a random tilt that is re-picked every 3 to 6
 * seconds. The lid shows for 0.15 s and hides for 1 to 4 s in an Invoke loop.
 */
using UnityEngine;

public class MovingJelly2048 : MonoBehaviour {
	public Vector2 irisLookRange = new Vector2(30, 25);
	public Transform eyeIris;
	public SpriteRenderer eyeLid;
	
	private Vector2 irisDirection = Vector2.zero;
	private Quaternion irisRotation;

	private void Start() {
		EyeBlink();
		EyeLookChange();
	}

	private void Update () {
		irisRotation = Quaternion.Lerp (irisRotation, Quaternion.Euler (irisDirection.x, irisDirection.y, 0), 15 * Time.deltaTime);
	}
	
	private void LateUpdate() {
		if (eyeIris!=null) {
			eyeIris.rotation = irisRotation;
		}
	}
	
	private void EyeLookChange() {
		// With the default range (30, 25), x falls in -30..30 degrees and y in -25..25.
		irisDirection = new Vector2 ((-irisLookRange.x) + Random.value * irisLookRange.x * 2,(-irisLookRange.y) + Random.value * (irisLookRange.y)*2);
		
		Invoke ("EyeLookChange", 3 + Random.value * 3);
	}
	
	
	private void EyeBlink() {
		if (eyeLid!=null) {
			eyeLid.enabled = true;
			Invoke("EyeOpen", .15f);
		}
	}
	
	private void EyeOpen() {
		if (eyeLid!=null) {
			eyeLid.enabled = false;
			Invoke("EyeBlink", 1f + Random.value * 3);
		}
	}
}
