/*
 * Wanders a duck inside a rectangle centred on this object. ChangeDestination picks a random point
 * within movementRange, sets the duration from distance over speed, and mirrors the x scale toward
 * the travel direction. Update eases along tweenCurve and schedules the next pick 2 to 4 s after
 * arrival. LateUpdate writes the position with z derived from y.
 */
using UnityEngine;
using System.Collections;

public class Worldmap2048Duck : MonoBehaviour {
	public Transform duck;
	public Vector2 movementRange = new Vector2(1, 1);
	public float movementSpeed = 1;
	public AnimationCurve tweenCurve;
	public Animator duckAnimator;
	
	private bool moveTransition;
	private float movementDuration = 1;
	private float moveTime;
	private Vector3 moveStart;
	private Vector3 moveDestination;
	
	private Vector3 origScale;
	private Vector3 position;

	public float depth;

	private void Awake () {
		origScale = duck.localScale;
		position = duck.position;
	}
	
	private void Start () {
		Invoke ("ChangeDestination", Random.value*2);
		
		StartCoroutine (RandomizeDuckAnimation());
	}

	private void Update () {
		if (moveTransition) {
			moveTime += Time.deltaTime/movementDuration;
			
			position = Vector3.Lerp (moveStart, moveDestination, tweenCurve.Evaluate (moveTime));
			
			if (moveTime >= 1) {
				moveTransition = false;
				Invoke ("ChangeDestination", 2 + Random.value * 2);
			}
		}
	}
	
	private void LateUpdate () {
		duck.position = new Vector3 (position.x, position.y, position.y + depth);
	}
	
	private IEnumerator RandomizeDuckAnimation() {
		// The int overload gives a speed of 0 to 1999 for 0.1 s, pushing the animation to a random
		// point before normal speed resumes.
		duckAnimator.speed = Random.Range (0, 2000);
		
		yield return new WaitForSeconds (.1f);
		
		duckAnimator.speed = 1;
	}
	
	private void ChangeDestination() {
		float rotation = 1;
		moveTransition = true;
		moveTime = 0;
		// duck.position carries the z from LateUpdate, but that z is overwritten again there.
		moveStart = duck.position;
		moveDestination = new Vector3 ((transform.position.x - movementRange.x * .5f) + Random.value * movementRange.x, (transform.position.y - movementRange.y * .5f) + Random.value * movementRange.y, 0);
		
		// For example, a distance of 2 at speed 1 gives a 2-second move.
		movementDuration = Vector3.Distance (moveStart, moveDestination) / movementSpeed;

		if (moveDestination.x < moveStart.x) {
			rotation = -1;
		}

		duck.localScale = new Vector3 (origScale.x * rotation, origScale.y, origScale.z);
	}
	
	private void OnDrawGizmos () {
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube (transform.position, new Vector3 (movementRange.x, movementRange.y, 1));
	}
	
	private void OnDrawGizmosSelected () {
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube (transform.position, new Vector3 (movementRange.x, movementRange.y, 1));
	}
}
