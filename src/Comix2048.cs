/*
 * Plays a three-page comic: StartLevelComix starts the music track and launches the sequence
 * coroutine. That coroutine shows each page, slides in its frames and bubbles, and waits in
 * WaitForPage before the next page. After the third page it calls Finish.
 */
using UnityEngine;
using System.Collections;

public class Comix2048 : ComixAbstract {
	public MusicTrackKind music;

	protected override void StartLevelComix() {
		Music.Play(music, false);
		StartCoroutine(Start2048Comix());
	}
	
	/// <summary>
	/// Each step is yielded through StartCoroutine, so a frame or bubble begins only after the
	/// previous one has finished. Frame indices run 0 to 7 and bubble indices 0 to 5 across all
	/// pages, rather than restarting on each page.
	/// </summary>
	private IEnumerator Start2048Comix() {
		yield return StartCoroutine(ShowPage(0, .6f));
		
		yield return StartCoroutine(ShowFrame(0, new Vector2(-2000, 775), false, 0, 1, .6f));
		yield return StartCoroutine(ShowBubble(0, true, 0, 4, .6f));
		
		yield return StartCoroutine(ShowFrame(1, new Vector2(0, -2000), false, 0, 1, .6f));
		yield return StartCoroutine(ShowBubble(1, true, 0, 4, .6f));
		
		yield return StartCoroutine(WaitForPage());
		
		yield return StartCoroutine(ShowPage(1, .6f));
		
		yield return StartCoroutine(ShowFrame(2, new Vector2(-2000, 775), false, 0, 1, .6f));
		yield return StartCoroutine(ShowBubble(2, true, 0, 4, .6f));
		
		yield return StartCoroutine(ShowFrame(3, new Vector2(2263, 775), false, 0, 1, .6f));
		yield return StartCoroutine(ShowBubble(3, true, 0, 4, .6f));
		
		yield return StartCoroutine(ShowFrame(4, new Vector2(-1031, -1882), false, 0, 1, .6f));
		yield return StartCoroutine(ShowFrame(5, new Vector2(1031, -1882), false, 0, 1, .6f));
		
		yield return StartCoroutine(WaitForPage());
		
		yield return StartCoroutine(ShowPage(2, .6f));
		
		yield return StartCoroutine(ShowFrame(6, new Vector2(0, 775), false, 0, 1, .6f));
		
		yield return StartCoroutine(ShowFrame(7, new Vector2(0, -2263), false, 0, 1, .6f));
		
		// On the last page both frames appear before either bubble.
		yield return StartCoroutine(ShowBubble(4, true, 0, 4, .6f));
		yield return StartCoroutine(ShowBubble(5, true, 0, 4, .6f));
		
		yield return StartCoroutine(WaitForPage());
		
		Finish();
	}
}
