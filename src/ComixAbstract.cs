using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A comic played when its object starts: pages, frames and bubbles appear in turn as the subclass
/// asks; a page stays until a click or pageTime seconds; Finish hides the comic.
/// </summary>
public abstract class ComixAbstract : MonoBehaviour {
	public List<GameObject> pages = new List<GameObject>();
	public List<GameObject> frames = new List<GameObject>();
	public List<GameObject> bubbles = new List<GameObject>();
	public float pageTime = 5f;

	private bool clicked;

	private void Start() {
		foreach (List<GameObject> list in new[] { pages, frames, bubbles }) {
			foreach (GameObject go in list) {
				NGUITools.SetActive(go, false);
			}
		}
		StartLevelComix();
	}

	protected abstract void StartLevelComix();

	/// <summary>
	/// NGUI's click on the comic ends the wait for the page.
	/// </summary>
	private void OnClick() {
		clicked = true;
	}

	/// <summary>
	/// Hides the other pages and fades this one in.
	/// </summary>
	protected IEnumerator ShowPage(int page, float time) {
		for (int i = 0; i < pages.Count; i++) {
			NGUITools.SetActive(pages[i], i == page);
		}
		TweenAlpha.Begin(pages[page], time, 1f).from = 0f;
		yield return new WaitForSeconds(time);
	}

	/// <summary>
	/// After delay the frame slides in from its place plus offset over time, fading in if asked;
	/// then pause seconds pass.
	/// </summary>
	protected IEnumerator ShowFrame(int frame, Vector2 offset, bool fade, float delay, float pause, float time) {
		GameObject go = frames[frame];
		Vector3 place = go.transform.localPosition;
		go.transform.localPosition = place + new Vector3(offset.x, offset.y, 0f);
		yield return StartCoroutine(Appear(go, fade, delay, time));
		TweenPosition.Begin(go, time, place);
		yield return new WaitForSeconds(time + pause);
	}

	/// <summary>
	/// After delay the bubble appears, fading in over time if asked, and stays pause seconds to be
	/// read.
	/// </summary>
	protected IEnumerator ShowBubble(int bubble, bool fade, float delay, float pause, float time) {
		yield return StartCoroutine(Appear(bubbles[bubble], fade, delay, time));
		yield return new WaitForSeconds(time + pause);
	}

	private IEnumerator Appear(GameObject go, bool fade, float delay, float time) {
		yield return new WaitForSeconds(delay);
		NGUITools.SetActive(go, true);
		if (fade) {
			TweenAlpha.Begin(go, time, 1f).from = 0f;
		}
	}

	protected IEnumerator WaitForPage() {
		clicked = false;
		float end = Time.time + pageTime;
		while (!clicked && Time.time < end) {
			yield return null;
		}
	}

	protected void Finish() {
		Debug.Log(name + " finished");
		NGUITools.SetActive(gameObject, false);
	}
}
