/*
 * Counts effectDuration down from each enable, then stops the particle system with its children
 * and disables any CFX_Demo_Translate here.
 */
using UnityEngine;
 
[RequireComponent (typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour {
	public float effectDuration = 2.5f;
	private float d;
	void OnEnable () {
		d = effectDuration;
	}
	void Update () {
		if (d > 0) {
			d -= Time.deltaTime;
			if (d <= 0) {
				GetComponent<ParticleSystem>().Stop (true);
				CFX_Demo_Translate ct = gameObject.GetComponent<CFX_Demo_Translate>();
				
				if (ct != null) {
					ct.enabled = false;
				}
			}
		}
	}
}
