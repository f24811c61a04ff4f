/*
 * Sets the Animator's "Clicked" bool on click, or at start when idleStart is off, and clears it in
 * PleaseStopIt.
 */
using UnityEngine;

public class AnimalAnimation : MonoBehaviour {
	[SerializeField]
	private bool idleStart = true;

	private void Start() {
		Animator anim = GetComponent<Animator>();
		if (!(idleStart)) {
			anim.SetBool("Clicked", true);
		}
	}

	private void OnMouseDown() {
		Animator anim = GetComponent<Animator>();
		anim.SetBool("Clicked", true);
	}
	
	public void PleaseStopIt() {
		Animator anim = GetComponent<Animator>();
		anim.SetBool("Clicked", false);
	}

}
