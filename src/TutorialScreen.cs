using UnityEngine;

public enum TutorialKind {
	None,
	Match3Vertical,
	Match3Horizontal,
	LineCandyHorizontalCreate,
	LineCandyVerticalCreate,
	LineCandyHorizontalActivate,
	LineCandyVerticalActivate,
	MegaCandyCreate,
	MegaCandyActivate,
	FantikGCreate,
	FantikTCreate,
	FantikActivate,
	JellyDestroy,
	CremeDestroy,
	ChocolateGenerator
}

/// <summary>
/// The tutorial's picture: a screen tells which kinds it can show and shows one of them.
/// </summary>
public abstract class TutorialScreen : MonoBehaviour {
	public abstract bool HasTutorialKind(TutorialKind tutorialKind);

	public abstract void SetTutorialKind(TutorialKind tutorialKind);
}
