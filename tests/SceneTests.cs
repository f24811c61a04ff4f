/*
 * Drives scene components through the engine loop: grid scaling, a tutorial screen, goal panels
 * handed on to the HUD, animal and jelly animations, a particle effect that stops itself, a paged
 * comic, a wandering duck and a wall-clock timer. Each test builds its GameObjects by hand, wires
 * their fields, advances time with EngineLoop.Step or RunSeconds and then checks what is visible.
 * The constructor and Dispose reset the loop, and Dispose also clears The.levelAbstract, which the
 * goal tests set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 15: the scene components run through their own code on the engine loop.
/// </summary>
[Collection("Game")]
public class SceneTests : IDisposable
{
	public SceneTests()
	{
		EngineLoop.Reset();
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		The.levelAbstract = null;
	}

	/// <summary>
	/// Sets each public field of the given types to a new child of the component's object, as the
	/// scene wires them.
	/// </summary>
	static void Wire(Component owner, params Type[] types)
	{
		// Matching uses IsAssignableFrom, so fields of subtypes of a listed type are filled too.
		// GameObject fields get the child itself, and other fields get a component of the field's
		// exact type added to it. Naming the child after the field is what ActiveChildren reports.
		foreach (FieldInfo f in owner.GetType().GetFields().Where(f => types.Any(t => t.IsAssignableFrom(f.FieldType))))
		{
			GameObject child = NGUITools.AddChild(owner.gameObject);
			child.name = f.Name;
			f.SetValue(owner, f.FieldType == typeof(GameObject) ? child : (object)child.AddComponent(f.FieldType));
		}
	}

	[Fact]
	public void GridScalerFitsTheActiveButtonsIntoItsWidth()
	{
		GameObject go = new GameObject("Buttons");
		// The object stays inactive while the grid, container and buttons are set up, so the
		// scaler does not start before they exist.
		go.SetActive(false);
		UIGridScaler scaler = go.AddComponent<UIGridScaler>();
		scaler.grid = go.GetComponent<UIGrid>();
		scaler.container = go.GetComponent<UIWidget>();
		scaler.container.width = 300;
		GameObject[] buttons = Enumerable.Range(0, 4).Select(i => NGUITools.AddChild(go)).ToArray();
		// Three buttons stay active, so the expected scale is 300 / (3·110 + 2·12) = 300/354 ≈
		// 0.847. It is applied to all four buttons, the inactive one included. The cell width, and
		// the distance between the first two buttons, become 122 times that.
		buttons[3].SetActive(false);
		go.SetActive(true);
		EngineLoop.Step();

		float scale = 300f / (3 * 110 + 2 * 12);
		Assert.All(buttons, b => Assert.Equal(scale, b.transform.localScale.x, 4));
		Assert.Equal(122 * scale, scaler.grid.cellWidth, 3);
		Assert.Equal(122 * scale, buttons[1].transform.localPosition.x - buttons[0].transform.localPosition.x, 3);

		// At width 1000 the scale is 1. With every button inactive, the test expects 0.5.
		scaler.SetWidth(1000);
		scaler.Reposition();
		Assert.Equal(1f, buttons[0].transform.localScale.x);
		foreach (GameObject b in buttons)
		{
			b.SetActive(false);
		}
		scaler.Reposition();
		Assert.Equal(.5f, buttons[0].transform.localScale.x);
	}

	[Fact]
	public void TutorialScreenShowsOneKindAndThrowsOnAnUnknownOneAfterHidingAll()
	{
		TutorialScreenCod screen = new GameObject("Tutorial").AddComponent<TutorialScreenCod>();
		Wire(screen, typeof(GameObject));
		// Every GameObject field gets a named child. Hiding and nulling Match3Vertical makes that
		// kind read as missing, and None never counts as present.
		screen.Match3Vertical.SetActive(false);
		screen.Match3Vertical = null;

		Assert.True(screen.HasTutorialKind(TutorialKind.JellyDestroy));
		Assert.False(screen.HasTutorialKind(TutorialKind.Match3Vertical));
		Assert.False(screen.HasTutorialKind(TutorialKind.None));
		screen.SetTutorialKind(TutorialKind.JellyDestroy);
		// Only the child named JellyDestroyHorizontal shows for JellyDestroy. An undefined kind
		// throws ArgumentOutOfRangeException, but only after every child has been hidden.
		Assert.Equal(new[] { "JellyDestroyHorizontal" }, ActiveChildren(screen));

		Assert.Throws<ArgumentOutOfRangeException>(() => screen.SetTutorialKind((TutorialKind)99));
		Assert.Empty(ActiveChildren(screen));
	}

	static IEnumerable<string> ActiveChildren(Component c)
	{
		return c.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name);
	}

	static TargetItem TargetItemPrefab()
	{
		GameObject go = new GameObject("TargetItem");
		TargetItem item = go.AddComponent<TargetItem>();
		item.icon = NGUITools.AddChild(go).AddComponent<UISprite>();
		item.count = NGUITools.AddChild(go).AddComponent<UILabel>();
		return item;
	}

	static WinConditionPanelCod GoalScene(LevelConfig level)
	{
		// The panel reads its level from The.levelAbstract. The HUD is built first and its panels
		// are hidden, so the test can see which panel it receives.
		The.levelAbstract = level;
		GameGui hud = new GameObject("GameGui").AddComponent<GameGui>();
		Wire(hud, typeof(GoalPanel));
		hud.scoresPanel.scoreLabel = hud.scoresPanel.gameObject.AddComponent<UILabel>();
		foreach (Transform t in hud.transform)
		{
			t.gameObject.SetActive(false);
		}
		WinConditionPanelCod goal = new GameObject("Goal").AddComponent<WinConditionPanelCod>();
		Wire(goal, typeof(GoalPanel));
		goal.scoresPanel.scoreLabel = goal.scoresPanel.gameObject.AddComponent<UILabel>();
		goal.targetItemPrefab = TargetItemPrefab();
		return goal;
	}

	static string[] Items(GoalPanel panel)
	{
		return panel.GetComponentsInChildren<TargetItem>().Select(i => i.icon.spriteName + " " + i.count.text).ToArray();
	}

	[Fact]
	public void GoalPanelShowsTheLevelsTargetsAndHandsThemToTheHud()
	{
		LevelConfig level = new LevelConfig { winCondition = WinCondition.CollectTargetItems };
		level.targetItems["Cherry"] = 3;
		level.targetItems["Nut"] = 2;
		WinConditionPanelCod goal = GoalScene(level);
		EngineLoop.Step();

		// Only the collect panel shows, with one item per target in insertion order. After
		// showTime plus flyTime the goal hides itself, and the HUD shows the same panel and items.
		Assert.Equal(new[] { "collectTargetItemsPanel" }, ActiveChildren(goal));
		Assert.Equal(new[] { "Cherry 3", "Nut 2" }, Items(goal.collectTargetItemsPanel));

		EngineLoop.RunSeconds(goal.showTime + goal.collectTargetItemsPanel.flyTime + .1f);
		Assert.False(goal.gameObject.activeSelf);
		Assert.Equal(new[] { "collectTargetItemsPanel" }, ActiveChildren(GameGui.instance));
		Assert.Equal(new[] { "Cherry 3", "Nut 2" }, Items(GameGui.instance.collectTargetItemsPanel));
	}

	[Fact]
	public void ScoreGoalShowsTheFirstStarScoreAndWithoutHudStaysOpen()
	{
		LevelConfig level = new LevelConfig { winCondition = WinCondition.Scores, scores = { 1500, 3000, 4500 } };
		WinConditionPanelCod goal = GoalScene(level);
		// With the HUD destroyed, the goal has nothing to hand over to and stays active past
		// showTime. Its label shows the first threshold, 1500.
		UnityEngine.Object.Destroy(GameGui.instance.gameObject);
		EngineLoop.Step();

		Assert.Equal(new[] { "scoresPanel" }, ActiveChildren(goal));
		Assert.Equal("1500", goal.scoresPanel.scoreLabel.text);
		EngineLoop.RunSeconds(goal.showTime + 1);
		Assert.True(goal.gameObject.activeSelf);
	}

	[Fact]
	public void AnimalTurnsClickedOnAClickOrAtStartWithoutIdle()
	{
		GameObject go = new GameObject("Animal");
		Animator animator = go.AddComponent<Animator>();
		AnimalAnimation animal = go.AddComponent<AnimalAnimation>();
		EngineLoop.Step();
		// At start Clicked is false. OnMouseDown sets it and PleaseStopIt clears it.
		Assert.False(animator.GetBool("Clicked"));
		go.SendMessage("OnMouseDown");
		Assert.True(animator.GetBool("Clicked"));
		animal.PleaseStopIt();
		Assert.False(animator.GetBool("Clicked"));

		GameObject busy = new GameObject("BusyAnimal");
		Animator busyAnimator = busy.AddComponent<Animator>();
		// The private idleStart must be set before the first step, because that step starts the
		// component, and with it false Clicked is set at once.
		typeof(AnimalAnimation).GetField("idleStart", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(busy.AddComponent<AnimalAnimation>(), false);
		EngineLoop.Step();
		Assert.True(busyAnimator.GetBool("Clicked"));
	}

	[Fact]
	public void LoopedEffectStopsAfterItsDurationAndAgainAfterReenabling()
	{
		GameObject go = new GameObject("Effect");
		CFX_AutoStopLoopedEffect effect = go.AddComponent<CFX_AutoStopLoopedEffect>();
		ParticleSystem child = NGUITools.AddChild(go).AddComponent<ParticleSystem>();
		CFX_Demo_Translate translate = go.AddComponent<CFX_Demo_Translate>();
		go.GetComponent<ParticleSystem>().Play();

		// A second pass checks that the timer starts again after a disable and enable cycle. Just
		// before effectDuration the child still plays, and 0.2 later both systems have stopped and
		// the translate component is disabled.
		for (int run = 0; run < 2; run++)
		{
			EngineLoop.RunSeconds(effect.effectDuration - .1f);
			Assert.True(child.isPlaying);
			EngineLoop.RunSeconds(.2f);
			Assert.False(go.GetComponent<ParticleSystem>().isPlaying);
			Assert.False(child.isPlaying);
			Assert.False(translate.enabled);

			go.GetComponent<ParticleSystem>().Play();
			go.SetActive(false);
			go.SetActive(true);
		}
	}

	[Fact]
	public void ComicShowsPagesFramesAndBubblesInTurnAndFinishes()
	{
		// Registering a Comix track lets Music switch to it, and starting from None makes the
		// switch visible.
		PrefabConfig config = PrefabBuilder.BuildConfig(new Type[0]);
		config.MusicTracks.Add(new MusicConfig { kind = MusicTrackKind.Comix });
		PrefabLibrary.Add(new List<PrefabConfig> { config });
		Music.current = MusicTrackKind.None;
		GameObject go = new GameObject("Comix");
		go.SetActive(false);
		Comix2048 comix = go.AddComponent<Comix2048>();
		comix.music = MusicTrackKind.Comix;
		Func<int, List<GameObject>> make = n => Enumerable.Range(0, n).Select(i => NGUITools.AddChild(go)).ToList();
		comix.pages = make(3);
		comix.frames = make(8);
		comix.bubbles = make(6);
		comix.frames[0].transform.localPosition = new Vector3(10, 20, 0);
		go.SetActive(true);
		EngineLoop.Step();
		Assert.True(comix.pages[0].activeSelf);
		Assert.False(comix.frames[0].activeSelf);
		Assert.Equal(MusicTrackKind.Comix, Music.current);
		// While the comic runs, a request for Level music still leaves Comix playing.
		Music.Play(MusicTrackKind.Level, true);
		Assert.Equal(MusicTrackKind.Comix, Music.current);

		// After 14 seconds on the first page, the second bubble is shown, the third frame is not
		// yet, and the first frame is back at its set position.
		EngineLoop.RunSeconds(14f);
		Assert.True(comix.bubbles[1].activeSelf);
		Assert.False(comix.frames[2].activeSelf);
		Assert.Equal(new Vector3(10, 20, 0), comix.frames[0].transform.localPosition);

		go.SendMessage("OnClick");
		EngineLoop.Step();
		Assert.True(comix.pages[1].activeSelf);
		Assert.False(comix.pages[0].activeSelf);

		// After 60 more seconds the last bubble has been reached, and the comic has deactivated
		// itself.
		EngineLoop.RunSeconds(60f);
		Assert.True(comix.bubbles[5].activeSelf);
		Assert.False(go.activeSelf);
	}

	[Fact]
	public void JellyBlinksAndLooksAroundWithinItsRange()
	{
		GameObject go = new GameObject("Jelly");
		go.SetActive(false);
		MovingJelly2048 jelly = go.AddComponent<MovingJelly2048>();
		jelly.eyeIris = NGUITools.AddChild(go).transform;
		jelly.eyeLid = NGUITools.AddChild(go).AddComponent<SpriteRenderer>();
		go.SetActive(true);

		List<bool> lid = new List<bool>();
		// Over 600 steps the iris rotation angle, 2·acos|w| in degrees, stays within 55. The lid
		// is on at the first step, off at step 12 (0.2 s at 60 steps per second) and on again
		// later.
		for (int i = 0; i < 600; i++)
		{
			EngineLoop.Step();
			lid.Add(jelly.eyeLid.enabled);
			Quaternion q = jelly.eyeIris.rotation;
			Assert.InRange(2 * Math.Acos(Math.Min(1, Math.Abs(q.w))) * 180 / Math.PI, 0, 55.01);
		}
		Assert.True(lid[0]);
		Assert.False(lid[(int)(.2f * 60)]);
		Assert.Contains(true, lid.Skip(12));
		Assert.NotEqual(Quaternion.identity, jelly.eyeIris.rotation);
	}

	[Fact]
	public void DuckStaysInItsBoxAndFacesWhereItSwims()
	{
		GameObject area = new GameObject("Pond");
		area.transform.position = new Vector3(10, 5, 0);
		area.SetActive(false);
		Worldmap2048Duck duck = area.AddComponent<Worldmap2048Duck>();
		duck.duck = NGUITools.AddChild(area).transform;
		duck.duck.localScale = new Vector3(2, 2, 1);
		duck.duckAnimator = duck.duck.gameObject.AddComponent<Animator>();
		duck.tweenCurve = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
		duck.movementRange = new Vector2(4, 2);
		duck.movementSpeed = 2;
		duck.depth = 1;
		// The pond at (10, 5) with movementRange (4, 2) keeps the duck within x 8..12 and y 4..6,
		// with z one above y.
		area.SetActive(true);

		EngineLoop.Step();
		EngineLoop.RunSeconds(.2f);
		Assert.Equal(1, duck.duckAnimator.speed);
		int left = 0, right = 0;
		Vector3 last = duck.duck.position;
		for (int i = 0; i < 1800; i++)
		{
			EngineLoop.Step();
			Vector3 p = duck.duck.position;
			Assert.InRange(p.x, 8f, 12f);
			Assert.InRange(p.y, 4f, 6f);
			Assert.Equal(p.y + 1, p.z, 4);
			if (Math.Abs(p.x - last.x) > 1e-4)
			{
				// localScale.x flips between −2 and 2 to face the direction of horizontal motion,
				// and over 1800 steps the duck must move both ways.
				Assert.Equal(p.x < last.x ? -2 : 2, duck.duck.localScale.x);
				if (p.x < last.x) left++; else right++;
			}
			last = p;
		}
		Assert.True(left > 0 && right > 0);
	}

	[Fact]
	public void DateTimeTimerCountsDownOnTheWallClock()
	{
		// A 100-second timer started 25% through has 75 left. Shift(−80) ends it, so Left is
		// clamped to 0 and the percent to 1. 125.5 seconds formats as 2:05, and a timer built
		// without arguments reads as complete.
		DateTimeTimer timer = new DateTimeTimer(100, .25f);
		Assert.InRange(timer.Left(), 74.9f, 75f);
		Assert.InRange(timer.GetCompletePercent(), .25f, .26f);
		Assert.False(timer.IsEnded());

		timer.Shift(-80);
		Assert.True(timer.IsEnded());
		Assert.Equal(0, timer.Left());
		Assert.Equal(1, timer.GetCompletePercent());
		Assert.Equal("2:05", new DateTimeTimer(125.5f).LeftString());
		Assert.Equal(1, new DateTimeTimer().GetCompletePercent());
	}
}
