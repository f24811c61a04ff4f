/*
 * Maps each TutorialKind to one of fourteen assigned GameObjects. HasTutorialKind reports whether
 * the object for a kind is assigned. SetTutorialKind hides all of them and then shows only the one
 * for the requested kind.
 */
using System;
using UnityEngine;

public class TutorialScreenCod : TutorialScreen {
	public GameObject Match3Vertical;
	public GameObject Match3Horizontal;
	public GameObject LineCandyHorizontalCreate;
	public GameObject LineCandyVerticalCreate;
	public GameObject LineCandyHorizontalActivate;
	public GameObject LineCandyVerticalActivate;
	public GameObject MegaCandyCreate;
	public GameObject MegaCandyActivate;
	public GameObject FantikGCreate;
	public GameObject FantikTCreate;
	public GameObject FantikActivate;
	public GameObject JellyDestroyHorizontal;
	[Required]
	public GameObject CremeDestroy;
	[Required]
	public GameObject ChocolateGenerator;

	/// <summary>
	/// None, and any kind not listed in the switch, falls through to false.
	/// </summary>
	public override bool HasTutorialKind(TutorialKind tutorialKind) {
		switch (tutorialKind) {
		case TutorialKind.None:
			break;
		case TutorialKind.Match3Vertical:
			return Match3Vertical != null;
		case TutorialKind.Match3Horizontal:
			return Match3Horizontal != null;
		case TutorialKind.LineCandyHorizontalCreate:
			return LineCandyHorizontalCreate != null;
		case TutorialKind.LineCandyVerticalCreate:
			return LineCandyVerticalCreate != null;
		case TutorialKind.LineCandyVerticalActivate:
			return LineCandyVerticalActivate != null;
		case TutorialKind.LineCandyHorizontalActivate:
			return LineCandyHorizontalActivate != null;
		case TutorialKind.MegaCandyCreate:
			return MegaCandyCreate != null;
		case TutorialKind.MegaCandyActivate:
			return MegaCandyActivate != null;
		case TutorialKind.FantikGCreate:
			return FantikGCreate != null;
		case TutorialKind.FantikTCreate:
			return FantikTCreate != null;
		case TutorialKind.FantikActivate:
			return FantikActivate != null;
		// The JellyDestroy kind is backed by the JellyDestroyHorizontal object.
		case TutorialKind.JellyDestroy:
			return JellyDestroyHorizontal != null;
		case TutorialKind.CremeDestroy:
			return CremeDestroy != null;
		case TutorialKind.ChocolateGenerator:
			return ChocolateGenerator != null;
		}
		return false;
	}

	public override void SetTutorialKind(TutorialKind tutorialKind) {
		// Everything is hidden first, so switching kinds never leaves an earlier tutorial visible,
		// and None leaves all of them hidden.
		NGUITools.SetActive (Match3Vertical, false);
		NGUITools.SetActive (Match3Horizontal, false);
		NGUITools.SetActive (LineCandyHorizontalCreate, false);
		NGUITools.SetActive (LineCandyVerticalCreate, false);
		NGUITools.SetActive (LineCandyHorizontalActivate, false);
		NGUITools.SetActive (LineCandyVerticalActivate, false);
		NGUITools.SetActive (MegaCandyCreate, false);
		NGUITools.SetActive (MegaCandyActivate, false);
		NGUITools.SetActive (FantikGCreate, false);
		NGUITools.SetActive (FantikTCreate, false);
		NGUITools.SetActive (FantikActivate, false);
		NGUITools.SetActive (JellyDestroyHorizontal, false);
		NGUITools.SetActive (CremeDestroy, false);
		NGUITools.SetActive (ChocolateGenerator, false);
		
		switch (tutorialKind) {
		case TutorialKind.None:
			break;
		case TutorialKind.Match3Vertical:
			NGUITools.SetActive (Match3Vertical, true);
			break;
		case TutorialKind.Match3Horizontal:
			NGUITools.SetActive (Match3Horizontal, true);
			break;
		case TutorialKind.LineCandyHorizontalCreate:
			NGUITools.SetActive (LineCandyHorizontalCreate, true);
			break;
		case TutorialKind.LineCandyVerticalCreate:
			NGUITools.SetActive (LineCandyVerticalCreate, true);
			break;
		case TutorialKind.LineCandyVerticalActivate:
			NGUITools.SetActive (LineCandyVerticalActivate, true);
			break;
		case TutorialKind.LineCandyHorizontalActivate:
			NGUITools.SetActive (LineCandyHorizontalActivate, true);
			break;
		case TutorialKind.MegaCandyCreate:
			NGUITools.SetActive (MegaCandyCreate, true);
			break;
		case TutorialKind.MegaCandyActivate:
			NGUITools.SetActive (MegaCandyActivate, true);
			break;
		case TutorialKind.FantikGCreate:
			NGUITools.SetActive (FantikGCreate, true);
			break;
		case TutorialKind.FantikTCreate:
			NGUITools.SetActive (FantikTCreate, true);
			break;
		case TutorialKind.FantikActivate:
			NGUITools.SetActive (FantikActivate, true);
			break;
		case TutorialKind.JellyDestroy:
			NGUITools.SetActive (JellyDestroyHorizontal, true);
			break;
		case TutorialKind.CremeDestroy:
			NGUITools.SetActive (CremeDestroy, true);
			break;
		case TutorialKind.ChocolateGenerator:
			NGUITools.SetActive (ChocolateGenerator, true);
			break;
		// A kind missing from this switch throws here, whereas HasTutorialKind simply returns
		// false for it.
		default:
			throw new ArgumentOutOfRangeException ("tutorialKind");
		}
	}
}
