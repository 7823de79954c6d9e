/*
 * These tests build scene Main at a chosen screen size, add the component or FSM under test, and
 * drive the game with fixed-length frames: Frames steps by a given game time, and Until steps 0.1
 * s at a time until a condition holds. Chain links FSM states on "Done" and Tween fills the fields
 * of a HOTween action that its Reset leaves empty, so a tween sequence runs as one FSM. Other
 * tests cover texture scrolling, digit drawing, audio, notifications, analytics, the debug and
 * test tools, binary struct reading, the notification and messenger hubs, and file and MD5
 * helpers. Screen size, elapsed and several game statics are static and shared across tests, so
 * tests reset what they read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit creates a new instance for each test and calls Dispose after it, so every test ends with
/// the screen size back at 1280x720.
/// </summary>
public class UiTests : IDisposable
{
	// Scene Main on a screen of the given size (the size stays set until the test ends).
	static void World(int width = 1280, int height = 720)
	{
		// The size is set before NewWorld, so the scene is built at that size.
		UnityPlayer.ScreenWidth = width;
		UnityPlayer.ScreenHeight = height;
		TestGame.NewWorld();
	}

	public void Dispose()
	{
		UnityPlayer.ScreenWidth = 1280;
		UnityPlayer.ScreenHeight = 720;
	}

	/// <summary>
	/// The game time summed by Frames. It is static, so a test sets it to 0 before measuring.
	/// </summary>
	static float elapsed;

	// Frames of a fixed game-time length, so tweens advance without waiting; elapsed sums their deltaTime.
	static void Frames(int n, float dt)
	{
		for (int i = 0; i < n; i++)
		{
			UnityPlayer.AdvanceTime(dt);
			UnityPlayer.Step();
			// Time.deltaTime is read after the step, so elapsed sums the frame times the game
			// actually saw.
			elapsed += Time.deltaTime;
		}
	}

	static bool Until(Func<bool> done)
	{
		// At most 200 steps of 0.1 s, which is 20 s of game time. The last check is returned, so a
		// time-out fails the caller's assertion instead of hanging.
		for (int i = 0; i < 200 && !done(); i++)
		{
			UnityPlayer.AdvanceTime(0.1f);
			UnityPlayer.Step();
		}
		return done();
	}

	static FsmOwnerDefault Target(GameObject go)
	{
		return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = go };
	}

	// An FSM whose states run one after another on "Done"; the last goes to "End".
	static PlayMakerFSM Chain(GameObject owner, params (string name, FsmStateAction action)[] states)
	{
		PlayMakerFSM fsm = owner.AddComponent<PlayMakerFSM>();
		// Each state moves on "Done" to the next one and the last moves to "End"; for example, A,
		// B, C give A to B, B to C and C to End. The FSM starts at the first state, so at least
		// one state is required.
		for (int i = 0; i < states.Length; i++)
			fsm.Fsm.AddState(states[i].name, states[i].action).AddTransition("Done", i + 1 < states.Length ? states[i + 1].name : "End");
		fsm.Fsm.AddState("End");
		fsm.Fsm.StartState = states[0].name;
		return fsm;
	}

	// What the editor leaves in the base class's fields, which the actions' own Reset does not set.
	// A null target leaves obj01 on the owner default (the FSM's own object).
	static T Tween<T>(T a, GameObject target, float duration) where T : HoTweenFsmAction
	{
		// Reset runs first, because the fields set after it would otherwise be overwritten.
		// Reflection is used because obj01, duration and delayTime are declared on each action
		// type; delayTime is set to 0 only where the type has that field.
		a.Reset();
		a.finishEvent = FsmEvent.GetFsmEvent("Done");
		a.stopOnExit = new FsmBool();
		a.loopDontFinish = new FsmBool();
		a.realTime = new FsmBool();
		typeof(T).GetField("obj01").SetValue(a, target == null ? new FsmOwnerDefault() : Target(target));
		typeof(T).GetField("duration").SetValue(a, duration);
		if (typeof(T).GetField("delayTime") != null) typeof(T).GetField("delayTime").SetValue(a, 0f);
		return a;
	}

	static void Close(float expected, float actual)
	{
		// The tolerance is 0.001 on one float.
		Assert.True(Math.Abs(expected - actual) < 0.001f, "expected " + expected + " got " + actual);
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// The squared distance must be below 0.0001, so the vectors must lie within 0.01 of each
		// other.
		Assert.True((expected - actual).sqrMagnitude < 0.0001f, "expected " + expected + " got " + actual);
	}

	[Fact]
	public void HotweenToAddAndFromActionsTweenTheirObjectAndChainOnTheirFinishEvent()
	{
		World();
		GameObject cube = new GameObject("Cube");
		float aspect = 1280f / 720f;
		PlayMakerFSM fsm = Chain(cube,
			("MoveTo", Tween(new HotweenMoveTo(), cube, 0.5f).With(a => a.vector3Position = new Vector3(1, 2, 0))),
			("MoveAdd", Tween(new HotweenMoveAdd(), cube, 0.5f).With(a => a.vector3Add = new Vector3(1, 0, 0))),
			("MoveFrom", Tween(new HotweenMoveFrom(), cube, 0.5f).With(a => a.vector3Position = Vector3.zero)),
			("RotateTo", Tween(new HotweenRotateTo(), cube, 0.5f).With(a => a.vector3Rotate = new Vector3(0, 90, 0))),
			("RotateAdd", Tween(new HotweenRotateAdd(), cube, 0.5f).With(a => a.vector3RotateAdd = new Vector3(0, 0, 30))),
			("RotateFrom", Tween(new HotweenRotateFrom(), cube, 0.5f).With(a => a.vector3Rotate = Vector3.zero)),
			("ScaleTo", Tween(new HotweenScaleTo(), cube, 0.5f).With(a => a.vector3Scale = new Vector3(2, 2, 2))),
			("ScaleAdd", Tween(new HotweenScaleAdd(), cube, 0.5f).With(a => a.vector3ScaleAdd = Vector3.one)),
			("ScaleFrom", Tween(new HotweenScaleFrom(), cube, 0.5f).With(a => a.vector3Scale = new Vector3(0.5f, 0.5f, 0.5f))));

		// After 0.2 s of a 0.5 s move, the cube is partway to y 2, and no HoTweenFSMEvents
		// component has been added yet.
		Frames(2, 0.1f);
		Assert.Equal("MoveTo", fsm.ActiveStateName);
		Assert.InRange(cube.transform.position.y, 0.1f, 1.9f);
		Assert.True(cube.GetComponent<HoTweenFSMEvents>() == null);

		Assert.True(Until(() => fsm.ActiveStateName == "MoveFrom"));
		// On entering MoveFrom, the cube jumps to its from value, zero, before it tweens back.
		Near(Vector3.zero, cube.transform.position);
		Assert.True(Until(() => fsm.ActiveStateName == "RotateTo"));
		// MoveTo's x of 1 ends up multiplied by the aspect ratio, while MoveAdd's 1 is not: 1 ×
		// 1280/720 + 1 ≈ 2.78.
		Near(new Vector3(1 * aspect + 1, 2, 0), cube.transform.position);
		HoTweenFSMEvents events = cube.GetComponent<HoTweenFSMEvents>();
		// While RotateTo runs, the events component on the cube points to that state's action.
		Assert.Same(fsm.Fsm.GetState("RotateTo").Actions[0], events.hotweenFSMAction);

		Assert.True(Until(() => fsm.ActiveStateName == "RotateFrom"));
		Near(Vector3.zero, cube.transform.eulerAngles);
		Assert.True(Until(() => fsm.ActiveStateName == "ScaleFrom"));
		// At ScaleFrom, the rotation is RotateTo's 90 about y plus RotateAdd's 30 about z, and the
		// scale has jumped to the from value, 0.5.
		Near(new Vector3(0, 90, 30), cube.transform.eulerAngles);
		Near(new Vector3(0.5f, 0.5f, 0.5f), cube.transform.localScale);
		Assert.True(Until(() => fsm.ActiveStateName == "End"));
		// The final scale is ScaleTo's 2 plus ScaleAdd's 1; the events component has been removed
		// by then.
		Near(new Vector3(3, 3, 3), cube.transform.localScale);
		Assert.True(cube.GetComponent<HoTweenFSMEvents>() == null);
	}

	[Fact]
	public void HotweenActionsLeftOnTheOwnerDefaultTweenTheFsmsOwnObject()
	{
		World();
		// One frame runs before the cube and its FSM exist, so the scene's first frame has already
		// passed.
		Frames(1, 0.1f);
		GameObject cube = new GameObject("Cube");
		PlayMakerFSM fsm = Chain(cube,
			("MoveTo", Tween(new HotweenMoveTo(), null, 0.5f).With(a => a.vector3Position = new Vector3(0, 2, 0))),
			("MoveAdd", Tween(new HotweenMoveAdd(), null, 0.5f).With(a => a.vector3Add = new Vector3(0, 1, 0))),
			("MoveFrom", Tween(new HotweenMoveFrom(), null, 0.5f).With(a => a.vector3Position = Vector3.zero)),
			("RotateTo", Tween(new HotweenRotateTo(), null, 0.5f).With(a => a.vector3Rotate = new Vector3(0, 90, 0))),
			("RotateAdd", Tween(new HotweenRotateAdd(), null, 0.5f).With(a => a.vector3RotateAdd = new Vector3(0, 0, 30))),
			("RotateFrom", Tween(new HotweenRotateFrom(), null, 0.5f).With(a => a.vector3Rotate = Vector3.zero)),
			("ScaleTo", Tween(new HotweenScaleTo(), null, 0.5f).With(a => a.vector3Scale = new Vector3(2, 2, 2))),
			("ScaleAdd", Tween(new HotweenScaleAdd(), null, 0.5f).With(a => a.vector3ScaleAdd = Vector3.one)),
			("ScaleFrom", Tween(new HotweenScaleFrom(), null, 0.5f).With(a => a.vector3Scale = new Vector3(0.5f, 0.5f, 0.5f))),
			("ScaleUpdate", Tween(new HotweenScaleUpdate(), null, 0.5f).With(a => a.vector3Scale = Vector3.one)));
		Assert.True(Until(() => fsm.ActiveStateName == "End"));
		Frames(2, 0.5f);
		// With x at 0, the aspect scaling has no effect: MoveTo gives y 2, MoveAdd adds 1 and
		// MoveFrom returns to 3.
		Near(new Vector3(0, 3, 0), cube.transform.position);
		Near(new Vector3(0, 90, 30), cube.transform.eulerAngles);
		// With no reference object, ScaleUpdate adds its vector to the current scale of 3.
		Near(new Vector3(4, 4, 4), cube.transform.localScale);

		GameObject parent = new GameObject("Parent"), spinner = new GameObject("Spinner"), mark = new GameObject("Mark");
		parent.transform.position = new Vector3(5, 0, 0);
		parent.transform.eulerAngles = new Vector3(0, 20, 0);
		spinner.transform.parent = parent.transform;
		mark.transform.eulerAngles = new Vector3(0, 60, 0);
		HotweenMoveUpdate move = new HotweenMoveUpdate();
		move.Reset();
		move.obj01 = new FsmOwnerDefault();
		// Both update actions use the owner default, so they act on spinner, the child of the
		// moved and turned parent.
		move.vectorPosition = new Vector3(0, 1, 0);
		HotweenRotateUpdate rotate = new HotweenRotateUpdate();
		rotate.Reset();
		rotate.obj01 = new FsmOwnerDefault();
		rotate.space = Space.Self;
		rotate.transformRotation = mark;
		rotate.vector3Rotate = new Vector3(0, 0, 10);
		PlayMakerFSM spin = Chain(spinner, ("Follow", move));
		spin.Fsm.GetState("Follow").AddTransition("Stop", "Spin");
		spin.Fsm.AddState("Spin", rotate);
		Frames(3, 1f);
		// After 3 s, the spinner's world position is (0, 1, 0), even though its parent stands at x
		// 5.
		Near(new Vector3(0, 1, 0), spinner.transform.position);
		// "Stop" leaves Follow for Spin. Spin turns the spinner in its own space toward the mark's
		// 60 degrees about y, plus 10 about z.
		spin.Fsm.Event("Stop");
		Frames(2, 1f);
		// In its parent's space the mark's 60 degrees are 40.
		Near(new Vector3(0, 40, 10), spinner.transform.localEulerAngles);
	}

	[Fact]
	public void HotweenAddActionsAddToTheCurrentValueEachTimeTheirStateIsEntered()
	{
		World();
		Frames(1, 0.1f);
		GameObject cube = new GameObject("Cube");
		cube.transform.localEulerAngles = new Vector3(0, 0, 10);
		PlayMakerFSM fsm = Chain(cube,
			("Move", Tween(new HotweenMoveAdd(), cube, 0.5f).With(a => { a.vector3Add = new Vector3(0, 1, 0); a.isLoop = true; a.LoopCount = 2; })),
			("Grow", Tween(new HotweenScaleAdd(), cube, 0.5f).With(a => a.vector3ScaleAdd = Vector3.one)),
			("Turn", Tween(new HotweenRotateAdd(), cube, 0.5f).With(a => { a.vector3RotateAdd = new Vector3(0, 0, 30); a.space = Space.Self; })));
		fsm.Fsm.GetState("End").AddTransition("Again", "Grow");

		// Two loops of 0.5 s: the finish event comes once, after the second.
		Frames(3, 0.25f);
		// After 0.75 s the state is still Move, because two 0.5 s loops finish only at 1 s.
		Assert.Equal("Move", fsm.ActiveStateName);
		Assert.True(Until(() => fsm.ActiveStateName == "End"));
		// The position rises by 1 and not by 2, so the second loop replays the same add from the
		// same start.
		Near(new Vector3(0, 1, 0), cube.transform.position);
		Near(new Vector3(2, 2, 2), cube.transform.localScale);
		// The rotation is the starting 10 plus 30, and the scale is 1 plus 1.
		Near(new Vector3(0, 0, 40), cube.transform.localEulerAngles);
		// Entering Grow and Turn again adds to the values they left: scale 2 + 1 = 3 and rotation
		// 40 + 30 = 70.
		fsm.Fsm.Event("Again");
		Assert.True(Until(() => fsm.ActiveStateName == "End"));
		Near(new Vector3(3, 3, 3), cube.transform.localScale);
		Near(new Vector3(0, 0, 70), cube.transform.localEulerAngles);
	}

	[Fact]
	public void HotweenUpdateActionsFollowTheirTargetUntilTheStateIsLeft()
	{
		World();
		GameObject cube = new GameObject("Cube");
		GameObject mark = new GameObject("Mark");
		mark.transform.position = new Vector3(1, 1, 0);
		HotweenMoveUpdate move = new HotweenMoveUpdate();
		move.Reset();
		move.obj01 = Target(cube);
		move.transformPosition = mark;
		HotweenRotateUpdate rotate = new HotweenRotateUpdate();
		rotate.Reset();
		rotate.obj01 = Target(cube);
		rotate.vector3Rotate = new Vector3(0, 45, 0);
		HotweenScaleUpdate scale = Tween(new HotweenScaleUpdate(), cube, 1f).With(a => a.vector3Scale = Vector3.one);
		PlayMakerFSM fsm = Chain(cube, ("Scale", scale), ("Follow", move));
		fsm.Fsm.GetState("Follow").AddTransition("Stop", "End");
		fsm.Fsm.AddState("Rotate", rotate);
		fsm.Fsm.GetState("End").AddTransition("Rotate", "Rotate");

		Frames(3, 1f);
		Assert.Equal("Follow", fsm.ActiveStateName);
		// ScaleUpdate adds (1, 1, 1) to a scale of 1 during its 1 s, and then Follow takes over.
		Near(new Vector3(2, 2, 2), cube.transform.localScale);
		// The followed x is multiplied by the aspect ratio and y is not: the mark at (1, 1) puts
		// the cube at (1280/720, 1).
		Near(new Vector3(1280f / 720f, 1, 0), cube.transform.position);
		mark.transform.position = new Vector3(2, 3, 0);
		Frames(2, 1f);
		// Moving the mark moves the cube with it while Follow is active.
		Near(new Vector3(2 * 1280f / 720f, 3, 0), cube.transform.position);

		Holoville.HOTween.HOTween.To(mark.transform, 2f, "localScale", new Vector3(3, 3, 3));
		fsm.Fsm.Event("Stop");
		mark.transform.position = Vector3.zero;
		Frames(2, 1f);
		// After "Stop", the cube stays where it was even though the mark moved to zero.
		Near(new Vector3(2 * 1280f / 720f, 3, 0), cube.transform.position);
		// Leaving the state stops only the tweens of its own object.
		Near(new Vector3(3, 3, 3), mark.transform.localScale);
		fsm.Fsm.Event("Rotate");
		Frames(2, 1f);
		// Rotate turns the cube to 45 degrees about y.
		Near(new Vector3(0, 45, 0), cube.transform.eulerAngles);
	}

	[Fact]
	public void NewBehaviourScriptRisesItsObjectAndAClickAtTheTopStartsItAgain()
	{
		World();
		GameObject ball = new GameObject("Ball");
		NewBehaviourScript script = new GameObject("Button").AddComponent<NewBehaviourScript>();
		script.obj = ball;
		Frames(3, 1f);
		// In 3 s the ball rises from y 0 to y 5.
		Near(new Vector3(0, 5, 0), ball.transform.position);
		script.SendMessage("OnClick");
		// A click sends the ball straight back to y -2.
		Near(new Vector3(0, -2, 0), ball.transform.position);
		Frames(1, 0.5f);
		Assert.InRange(ball.transform.position.y, 0f, 4.9f);
		script.SendMessage("OnClick");
		// A click partway up also sends the ball back to -2; the following 2 s bring it to y 5
		// again.
		Near(new Vector3(0, -2, 0), ball.transform.position);
		Frames(2, 1f);
		Near(new Vector3(0, 5, 0), ball.transform.position);
	}

	static T Add<T>(string name, Action<T> set = null) where T : Component
	{
		GameObject go = new GameObject(name);
		// The object is inactive while the component is added and set up. Unity defers Awake and
		// OnEnable until activation, so those run with the fields already set.
		go.SetActive(false);
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		go.SetActive(true);
		return c;
	}

	[Fact]
	public void ScalingComponentsFitTheUiToTheResolutionStyleOfA600x1024Screen()
	{
		World(600, 1024);
		Camera cam1 = Add<Camera>("Camera1"), cam2 = Add<Camera>("Camera2");
		cam1.gameObject.AddComponent<UIScale>();
		cam2.gameObject.AddComponent<UIScaleForAndroid>();
		UIPanel panel = Add<UIPanel>("Panel");
		Add<UIRatio>("Ratio", r => { r.uipanel = panel; r.tempX1 = 300; r.tempY1 = 512; });
		GameObject ipadUi = new GameObject("IpadUI");
		Add<ipadUIRatio>("IpadRatio", r => r.UI = ipadUi);
		UIPanel movedPanel = Add<UIPanel>("PanelRatio");
		movedPanel.transform.localPosition = new Vector3(40, 50, 7);
		Add<ipadUI_panelRatio>("PanelRatioFix", r => r.UI = movedPanel);
		GameObject diagram = new GameObject("Diagram"), maid = new GameObject("Maid"), temCote = new GameObject("TemCote"), arrow = new GameObject("Arrow");
		Add<fixedDiagram>("FixDiagram", f => f.go = diagram);
		Add<fixedMaidScale>("FixMaid", f => f.maid = maid);
		Add<fixTemcote>("FixTemCote", f => f.panel_TemCote = temCote);
		Add<fixedUITranslate>("Translate", f => f.transform.localPosition = new Vector3(10, 20, 0));
		ParticleSystem ps = Add<ParticleSystem>("Effect");
		ps.gameObject.AddComponent<fixE0011Scale>().effectArrow = arrow;
		GameObject label = new GameObject("Label");
		label.transform.localPosition = new Vector3(320, 5, 0);
		Add<offsetNGUIX>("Offset", o => o.obj = label);

		Frames(1, 0.1f);
		// A 600x1024 screen is classed as resolution style 3, and the camera sizes below follow
		// from that class.
		Assert.Equal(3, machineStyleDetective.myResolutionStyle);
		Assert.Equal(1.06f, cam1.orthographicSize);
		Assert.Equal(1.1f, cam2.orthographicSize);
		// The panel lands at half the screen size, (300, 512); after the resize to 1200x1920 it
		// lands at (600, 960).
		Near(new Vector3(300, 512, 0), panel.transform.localPosition);
		// The iPad UI scale is screen height / 960: 1024/960 ≈ 1.067 here and 1920/960 = 2 after
		// the resize.
		Near(new Vector3(1024 / 960f, 1024 / 960f, 1), ipadUi.transform.localScale);
		Near(new Vector3(0.9f, 0.9f, 1), movedPanel.transform.localScale);
		// The moved panel is scaled to 0.9 and its x and y are zeroed, while its z of 7 is kept.
		Near(new Vector3(0, 0, 7), movedPanel.transform.localPosition);
		Near(new Vector3(512, 512, 1), diagram.transform.localScale);
		Near(new Vector3(624, 624, 624), maid.transform.localScale);
		// The translate target moves from y 20 to y 26, and then the whole vector is scaled by
		// 1.06 × 0.9.
		Near(new Vector3(10, 26, 0) * 1.06f * 0.9f, GameObject.Find("Translate").transform.localPosition);
		Assert.Equal(0.08f, ps.startSize);
		Near(new Vector3(0.8f, 0.8f, 0.8f), arrow.transform.localScale);

		temCote.transform.localPosition = new Vector3(5, 5, 5);
		label.transform.localPosition = new Vector3(1, 1, 1);
		UnityPlayer.ScreenWidth = 1200;
		UnityPlayer.ScreenHeight = 1920;
		Frames(1, 0.1f);
		// After the resize, the TemCote panel is moved to zero and the label returns to its
		// starting position of (320, 5, 0), dropping the (1, 1, 1) set above.
		Near(Vector3.zero, temCote.transform.localPosition);
		Near(new Vector3(320, 5, 0), label.transform.localPosition);
		Near(new Vector3(600, 960, 0), panel.transform.localPosition);
		Near(new Vector3(2, 2, 1), ipadUi.transform.localScale);
	}

	[Fact]
	public void OffsetNguiXShiftsFromTheStartingXOnIpadWidthsOnly()
	{
		World(768, 1024);
		GameObject label = new GameObject("Label");
		label.transform.localPosition = new Vector3(320, 5, 0);
		Add<offsetNGUIX>("Offset", o => o.obj = label);
		Frames(3, 0.1f);
		// At width 768 the label is shifted from x 320 to 366, which is +46.
		Near(new Vector3(366, 5, 0), label.transform.localPosition);
		UnityPlayer.ScreenWidth = 1536;
		Frames(3, 0.1f);
		// At width 1536 the shift is +427 from the same starting x, not from 366.
		Near(new Vector3(747, 5, 0), label.transform.localPosition);
		UnityPlayer.ScreenWidth = 1280;
		Frames(1, 0.1f);
		// At width 1280 the label returns to its starting x.
		Near(new Vector3(320, 5, 0), label.transform.localPosition);
	}

	[Fact]
	public void HotweenMoveToAndRotateToFinishOnceWhenTheirDelayedTweenEnds()
	{
		World();
		GameObject mover = new GameObject("Mover"), turner = new GameObject("Turner");
		// The duration is 0, which these actions treat as the default of 1 s, and there is a 1 s
		// delay, so each tween ends 2 s after its state is entered.
		HotweenMoveTo move = Tween(new HotweenMoveTo(), mover, 0f).With(a => { a.vector3Position = new Vector3(1, 2, 0); a.delayTime = 1f; });
		HotweenRotateTo turn = Tween(new HotweenRotateTo(), turner, 0f).With(a => { a.vector3Rotate = new Vector3(0, 90, 0); a.delayTime = 1f; });
		PlayMakerFSM fsm = Chain(mover, ("Slow", move));
		fsm.Fsm.AddState("Turn", turn).AddTransition("Done", "End");
		fsm.Fsm.GetState("End").AddTransition("Turn", "Turn").AddTransition("Go", "Slow").AddTransition("Done", "Twice");
		fsm.Fsm.AddState("Twice");
		fsm.Fsm.AddState("Idle").AddTransition("Go", "Slow");
		// The FSM starts in Idle, so the move begins only when "Go" is sent after the first frame.
		fsm.Fsm.StartState = "Idle";
		// The scene's first frame (which also starts HOTween's driver, after this FSM).
		Frames(1, 0.1f);
		fsm.Fsm.Event("Go");

		// Default delay 1 s and duration 1 s: at 1.6 s the tween is still running.
		Frames(4, 0.4f);
		Assert.Equal("Slow", fsm.ActiveStateName);
		// At 1.6 s the mover is partway up; by 2.8 s the state is End and the mover is at
		// (1280/720, 2, 0).
		Assert.InRange(mover.transform.position.y, 0.1f, 1.9f);
		Frames(3, 0.4f);
		Assert.Equal("End", fsm.ActiveStateName);
		Near(new Vector3(1280f / 720f, 2, 0), mover.transform.position);
		fsm.Fsm.Event("Turn");
		Frames(4, 0.4f);
		Assert.Equal("Turn", fsm.ActiveStateName);
		// Only the turner turns; its position stays at zero.
		Assert.InRange(turner.transform.eulerAngles.y, 5f, 85f);
		Frames(3, 0.4f);
		Assert.Equal("End", fsm.ActiveStateName);
		Near(new Vector3(0, 90, 0), turner.transform.eulerAngles);
		Near(Vector3.zero, turner.transform.position);
		Frames(5, 0.4f);
		// End has a "Done" transition to Twice, so staying in End shows that no second finish
		// event came.
		Assert.Equal("End", fsm.ActiveStateName);
		// One frame longer than the timeout: the tween that ends in it sends no second finish.
		foreach (string again in new[] { "Go", "Turn" })
		{
			fsm.Fsm.Event(again);
			// A single 3 s frame runs past the whole 2 s tween.
			Frames(1, 3f);
			Assert.Equal("End", fsm.ActiveStateName);
		}
	}

	[Fact]
	public void NguiActionsShowTheirFsmValuesOnTheWidgets()
	{
		World();
		GameObject hud = new GameObject("Hud");
		UISprite bar = new GameObject("Bar").AddComponent<UISprite>();
		UILabel name = new GameObject("Name").AddComponent<UILabel>();
		FsmInt energy = new FsmInt("Energy") { Value = 10 }, level = new FsmInt("AA") { Value = 4 };
		FsmString text = new FsmString("Text") { Value = "Bob" };
		SetAntialiasingLevel aa = new SetAntialiasingLevel { antialiasingLevel = level };
		PlayMakerFSM fsm = Chain(hud, ("Show", new SetNGUI_SliderBar { uisprite = bar, floatValue = energy, everyFrame = true }));
		fsm.Fsm.GetState("Show").AddTransition("FINISHED", "End");
		fsm.Fsm.AddState("Text", new SetTextToNGUI { InputText = text, UIlabel = name }, aa).AddTransition("FINISHED", "End");
		fsm.Fsm.GetState("End").AddTransition("Text", "Text");

		Frames(1, 0.1f);
		// The fill follows the FsmInt: 10 gives 1 and 4 gives 0.4. With everyFrame set, the state
		// keeps running and stays on Show.
		Assert.Equal(1f, bar.fillAmount);
		energy.Value = 4;
		Frames(1, 0.1f);
		Assert.Equal(0.4f, bar.fillAmount, 4);
		Assert.Equal("Show", fsm.ActiveStateName);

		// Chain gave Show a "Done" transition to End, and End moves to Text on "Text".
		fsm.Fsm.Event("Done");
		fsm.Fsm.Event("Text");
		// The antialiasing level is applied as soon as Text is entered. A later change to 8 is
		// picked up on the next frame, while the state stays on Text.
		Assert.Equal(4, QualitySettings.antiAliasing);
		level.Value = 8;
		Frames(1, 0.1f);
		Assert.Equal("Bob", name.text);
		Assert.Equal(8, QualitySettings.antiAliasing);
		Assert.Equal("Text", fsm.ActiveStateName);
	}

	[Fact]
	public void OnlineSignTextGreysTheStateLabelUnlessVenturing()
	{
		World();
		UILabel away = Label("Friend1", "Venturing"), home = Label("Friend2", "Resting");
		Frames(1, 0.1f);
		// After one frame the resting label is still white; it turns grey only after more frames.
		Assert.Equal(Color.white, home.color);
		Frames(2, 0.1f);
		Assert.Equal(Color.white, away.color);
		Assert.Equal(Color.grey, home.color);
		Assert.Equal(Color.white, away.transform.parent.Find("L1").GetComponent<UILabel>().color);
	}

	static UILabel Label(string row, string state)
	{
		GameObject go = new GameObject(row);
		go.SetActive(false);
		// L1 and L3 are parented while the row is inactive, so onlindSginText finds both when it
		// wakes.
		new GameObject("L1").AddComponent<UILabel>().transform.parent = go.transform;
		UILabel l3 = new GameObject("L3").AddComponent<UILabel>();
		l3.transform.parent = go.transform;
		l3.text = state;
		go.AddComponent<onlindSginText>();
		go.SetActive(true);
		return l3;
	}

	[Fact]
	public void TextureScrollersMoveTheirMaterialOffsetsWithGameTime()
	{
		World();
		Renderer water = new GameObject("Water").AddComponent<Renderer>();
		water.gameObject.AddComponent<TextureScroller>();
		Renderer river = new GameObject("River").AddComponent<Renderer>();
		river.gameObject.AddComponent<ScrollingUVs>();
		Renderer lava = new GameObject("Lava").AddComponent<Renderer>();
		Chain(lava.gameObject, ("Anim", new animTexture { gameObject = new FsmOwnerDefault(), uvAnimationRate = new Vector2(0, 2), uvAnimationSecondRate = new Vector2(3, 0), Name1 = "_MainTex", Name2 = "_BumpMap" }));
		// One step creates the materials, so the starting offsets are read after it.
		UnityPlayer.Step();
		Vector2 w0 = water.material.mainTextureOffset, r0 = river.material.GetTextureOffset("_MainTex"), l0 = lava.material.GetTextureOffset("_BumpMap");

		elapsed = 0;
		Frames(2, 0.5f);
		// Water moves 0.5 per second on both axes, and river _MainTex moves 1 per second while
		// _Detail moves the same amount in the opposite direction. Lava's _BumpMap x moves by the
		// 3 of uvAnimationSecondRate.
		Close(w0.x + 0.5f * elapsed, water.material.mainTextureOffset.x);
		Close(w0.y + 0.5f * elapsed, water.material.mainTextureOffset.y);
		Close(r0.x + elapsed, river.material.GetTextureOffset("_MainTex").x);
		Close(-r0.x - elapsed, river.material.GetTextureOffset("_Detail").x);
		Close(l0.x + 3f * elapsed, lava.material.GetTextureOffset("_BumpMap").x);

		river.enabled = false;
		Vector2 r1 = river.material.GetTextureOffset("_MainTex");
		elapsed = 0;
		Frames(1, 1f);
		// While the river is disabled, its offset does not change.
		Assert.Equal(r1, river.material.GetTextureOffset("_MainTex"));
		Frames(1, 1f);
		river.enabled = true;
		Frames(1, 1f);
		// After re-enabling, the offset catches up with all 3 s in elapsed, not just the one
		// enabled frame, so it follows total time.
		Close(r1.x + elapsed, river.material.GetTextureOffset("_MainTex").x);
	}

	[Fact]
	public void PicsNumberActionsDrawOneDigitTexturePerDigit()
	{
		World();
		FsmTexture[] digits = Resources.LoadAll("Textures").Take(10).Select(t => new FsmTexture { Value = (Texture)t }).ToArray();
		new GameObject("Hud").AddComponent<PlayMakerFSM>().Fsm.AddState("Show",
			new picsNumber { number = 42, x = 100, y = 10, offsetX = 4, scaleX = 20 },
			new picsNumber1 { textnumber = digits, number = 7, option = true, y = 50, scaleX = 10 },
			new picsNumber2 { textnumber = digits, number = 123, x = 0.5f, y = 0.1f, scaleX = 10 });
		Frames(2, 0.1f);
		string[] drawn = GUI.Drawn.Select(d => d.Value.name + "@" + d.Key.x + "," + d.Key.y + "," + d.Key.width).ToArray();
		// "42" is drawn at x 92 and x 108, a step of 16, which is scaleX 20 minus offsetX 4. With
		// option set, 7 is drawn as two digits at -5 and 5. For 123, x 0.5 and y 0.1 are screen
		// fractions: 0.1 × 720 = 72, and the digits are drawn 10 apart at 630, 640 and 650.
		Assert.Equal(new[] { "I004a@92,10,20", "I002a@108,10,20", "I000a@-5,50,10", "I007a@5,50,10", "I001a@630,72,10", "I002a@640,72,10", "I003a@650,72,10" }, drawn);

		UnityEngine.Object zero = Resources.Load("Textures/I000a");
		Assert.Same(zero, Resources.Load("Textures/I000a"));
		Assert.Equal("Yes", TestGame.RunAction(new UnloadUnusedAssets()));
		// After UnloadUnusedAssets, Resources.Load returns a new object for the same path.
		Assert.NotSame(zero, Resources.Load("Textures/I000a"));
	}

	[Fact]
	public void MyAudioPlayFinishesWhenItsSoundStops()
	{
		World();
		AudioSource source = new GameObject("Speaker").AddComponent<AudioSource>();
		AudioClip clip = new AudioClip { length = 10 };
		FsmFloat volume = new FsmFloat("Volume") { Value = 0.5f };
		MyAudioPlay shot = new MyAudioPlay(), loop = new MyAudioPlay(), quiet = new MyAudioPlay();
		foreach (MyAudioPlay a in new[] { shot, loop, quiet })
		{
			a.Reset();
			a.gameObject = new FsmOwnerDefault();
			a.finishedEvent = FsmEvent.GetFsmEvent("Done");
			a.volume = volume;
		}
		shot.oneShotClip = clip;
		loop.oneShotClip = clip;
		quiet.oneShotClip = new FsmObject();
		loop.isLoop = true;
		PlayMakerFSM fsm = Chain(source.gameObject, ("Shot", shot), ("Loop", loop), ("Quiet", quiet));

		Frames(2, 0.5f);
		// After 1 s of the 10 s clip, the state is still Shot; by 13 s it has moved to Loop.
		Assert.Equal("Shot", fsm.ActiveStateName);
		Frames(3, 4f);
		Assert.Equal("Loop", fsm.ActiveStateName);
		Assert.Same(clip, source.clip);
		volume.Value = 0.25f;
		Frames(5, 1f);
		Assert.Equal("Loop", fsm.ActiveStateName);
		// A volume change is applied while the clip plays, and the looping state does not finish
		// on its own.
		Assert.Equal(0.25f, source.volume);
		source.Stop();
		Frames(1, 0.1f);
		// Stopping the source finishes Loop on the next frame. Quiet has no clip and finishes one
		// frame later.
		Assert.Equal("Quiet", fsm.ActiveStateName);
		Assert.False(source.loop);
		Frames(1, 0.1f);
		Assert.Equal("End", fsm.ActiveStateName);
	}

	[Fact]
	public void EnergyNotificationIsScheduledOnFocusLossAndCancelledOnReturn()
	{
		// These call logs are static, so they are cleared before the boot writes to them.
		EtceteraAndroid.Calls.Clear();
		EtceteraAndroid.Notifications.Clear();
		TalkingDataGA.Calls.Clear();
		Assert.True(TestGame.Boot());
		FsmVariables g = FsmVariables.GlobalVariables;
		g.GetFsmString("LodingMap").Value = "01-01";
		g.GetFsmInt("Anima_Limit").Value = 5;
		g.GetFsmInt("Anima_Nub").Value = 2;
		g.GetFsmString("Anima_Time").Value = "03:20";

		UnityPlayer.Focus(false);
		int id = PlayerPrefs.GetInt("NOTIFICATION_ID");
		// The id of the scheduled notification is kept in PlayerPrefs under NOTIFICATION_ID;
		// getting focus back cancels it and sets the key to 0.
		Assert.Equal(EtceteraAndroid.Notifications.Last(), id);
		Assert.Equal("scheduleNotification 800 " + FunctionExtension.GetStringMessage(1) + " " + FunctionExtension.GetStringMessage(2), EtceteraAndroid.Calls.Last());
		UnityPlayer.Focus(true);
		Assert.Equal("cancelNotification " + id, EtceteraAndroid.Calls.Last());
		Assert.DoesNotContain(id, EtceteraAndroid.Notifications);
		Assert.Equal(0, PlayerPrefs.GetInt("NOTIFICATION_ID"));
		Assert.Empty(TalkingDataGA.Calls);

		UnityPlayer.Focus(false);
		id = PlayerPrefs.GetInt("NOTIFICATION_ID");
		// The notification stays pending across a restart; the next start cancels it right after
		// initTTS.
		TestGame.Restart();
		Frames(1, 0.1f);
		Assert.Equal(new[] { "initTTS", "cancelNotification " + id }, EtceteraAndroid.Calls.Skip(EtceteraAndroid.Calls.Count - 2));
		Assert.Empty(EtceteraAndroid.Notifications);
		Assert.True(TestGame.RunToBigMap());
		// Restart resets the globals, so the values are set again.
		g = FsmVariables.GlobalVariables;
		g.GetFsmString("LodingMap").Value = "01-01";
		g.GetFsmInt("Anima_Nub").Value = 2;
		g.GetFsmString("Anima_Time").Value = "03:20";

		PlayMakerFSM fsm = Chain(new GameObject("Settings"), ("Toggle", new NotificationCfg()));
		Frames(1, 0.1f);
		// The first toggle sets NotificationFlag to 1, after which losing and regaining focus
		// makes no calls.
		Assert.Equal(1, PlayerPrefs.GetInt("NotificationFlag"));
		int calls = EtceteraAndroid.Calls.Count;
		UnityPlayer.Focus(false);
		UnityPlayer.Focus(true);
		Assert.Equal(calls, EtceteraAndroid.Calls.Count);

		fsm.Fsm.AddState("Again", new NotificationCfg());
		fsm.Fsm.GetState("Toggle").AddTransition("Again", "Again");
		fsm.Fsm.Event("Again");
		// The second toggle sets the flag to 0. Neither a full energy bar (5 of 5) nor a focus
		// loss on map "Main" schedules anything.
		Assert.Equal(0, PlayerPrefs.GetInt("NotificationFlag"));
		g.GetFsmInt("Anima_Nub").Value = 5;
		UnityPlayer.Focus(false);
		g.GetFsmInt("Anima_Nub").Value = 2;
		g.GetFsmString("LodingMap").Value = "Main";
		UnityPlayer.Focus(false);
		Assert.Equal(calls, EtceteraAndroid.Calls.Count);
	}

	[Fact]
	public void AnalyticsReachGoogleAnalyticsAndTalkingData()
	{
		TestGame.NewWorld();
		// TD_FLAG is cleared before the boot, so the boot makes the TalkingData start and account
		// calls checked below.
		myLevelRecord.TD_FLAG = false;
		TalkingDataGA.Calls.Clear();
		GoogleAnalytics.Calls.Clear();
		Assert.True(TestGame.RunToBigMap());
		Assert.Equal("OnStart " + GameAnalytics.APP_ID + " GOOGLE", TalkingDataGA.Calls.First());
		Assert.Contains("SetAccount " + SystemInfo.deviceUniqueIdentifier, TalkingDataGA.Calls);
		Assert.Contains("SetAccountType " + SystemInfo.deviceUniqueIdentifier + " ANONYMOUS", TalkingDataGA.Calls);
		FsmVariables.GlobalVariables.GetFsmString("LodingMap").Value = "01-05";
		UnityPlayer.Focus(false);
		// Losing focus on level "01-05" ends the TalkingData session.
		Assert.Equal("OnEnd", TalkingDataGA.Calls.Last());

		Assert.Equal("Yes", TestGame.RunAction(new AnalysisEvent { mCategory = "Shop", mAction = "Buy", mValue = 3 }));
		Assert.Equal("Yes", TestGame.RunAction(new AnalysisScene()));
		// The screen name is the level name without its dash; "M" logs no screen, so the count
		// stays at 2.
		Assert.Equal(new[] { "LogEvent Shop Buy 3", "LogScreen 0105" }, GoogleAnalytics.Calls);
		FsmVariables.GlobalVariables.GetFsmString("LodingMap").Value = "M";
		Assert.Equal("Yes", TestGame.RunAction(new AnalysisScene()));
		Assert.Equal(2, GoogleAnalytics.Calls.Count);
	}

	[Fact]
	public void TestToolsSendTheirMessagesToTheGameServer()
	{
		// The server comes from the per-test attribute, so it exists before the boot.
		Assert.NotNull(TestGame.Server);
		Assert.True(TestGame.Boot());
		myLevelRecord.Current.ConnectGS();
		Assert.True(UnityPlayer.RunUntil(delegate { return myLevelRecord.Current.loginStatus == myLevelRecord.LoginStatus.Connected; }, 3f));
		new GameObject("Login").AddComponent<testLogin>().SendMessage("OnClick");
		Assert.True(UnityPlayer.RunUntil(delegate { return TestGame.Server.Accounts.Any(a => a.AccountName == "YUUSWAFGWE@TTY@"); }, 3f));
		// The login tool also saves the nickname to the myNick file in the data folder.
		Assert.Equal(new[] { "王小明" }, readWrite.Instance.LoadFile(Application.persistentDataPath, "myNick").ToArray(typeof(string)));
		GameServer.Account acc = TestGame.Server.Accounts.Single(a => a.AccountName == "YUUSWAFGWE@TTY@");
		Assert.True(UnityPlayer.RunUntil(delegate { return TestGame.Server.IsOnline(acc.Id); }, 3f));

		FBLogin.myNickName = "Tester" + acc.Id;
		new GameObject("NickName").AddComponent<testNickName>().SendMessage("OnClick");
		// The nickname is read when the click is handled, so it can be cleared right afterwards.
		FBLogin.myNickName = null;
		new GameObject("WriteData").AddComponent<testClientWriteData>().SendMessage("OnClick");
		Assert.True(UnityPlayer.RunUntil(delegate { return acc.Save != null; }, 3f));
		Assert.Equal("Tester" + acc.Id, acc.Name);
		// The write tool uploads a save of a single zero byte.
		Assert.Equal(new byte[] { 0 }, acc.Save);

		DebugManager debug = new GameObject("Debug").AddComponent<DebugManager>();
		debug.guistyle = new GUIStyle();
		Frames(1, 0.1f);
		Assert.Equal(26, debug.guistyle.fontSize);
		Assert.Equal(Color.green, debug.guistyle.normal.textColor);
		// mList is private and static, so it is read by reflection.
		var lines = (List<string>)typeof(DebugManager).GetField("mList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		Assert.Contains("playerID : " + acc.Id, lines);
	}

	[Fact]
	public void UpdateRoleDataButtonsChangeTheSave()
	{
		Assert.True(TestGame.Boot());
		myLevelRecord.Current.gameObject.AddComponent<updateRoleData>();
		UnityPlayer.ClickGui("測試新增金額S");
		UnityPlayer.ClickGui("測試新增金額G");
		UnityPlayer.ClickGui("獲得所有角色");
		// Two frames let the saves finish before the restart.
		Frames(2, 0.1f);

		TestGame.Restart();
		Assert.True(TestGame.RunToBigMap());
		Assert.Equal(99999, FunMacro.user.starGold);
		Assert.Equal(99999, FunMacro.user.diamond);
		// After the restart, the values come from the save: 99999 of both currencies and every
		// role at level 4.
		Assert.Equal(Enumerable.Range(1, ReadData.rolearray.Length), FunMacro.role.isRoleId);
		Assert.All(FunMacro.role.isRoleLevel, l => Assert.Equal(4, l));
		myLevelRecord.Current.gameObject.AddComponent<updateRoleData>();
		UnityPlayer.ClickGui("重置角色及造型");
		Frames(2, 0.1f);
		Assert.Equal("1", FunMacro.user.useRoleId);
		Assert.Equal(new[] { 1 }, FunMacro.role.isRoleId);
		// The reset button leaves only role 1 at level 1, in use.
		Assert.Equal(new[] { 1 }, FunMacro.role.isRoleLevel);
	}
	class TestListener : MonoBehaviour
	{
		public int heard;
		/// <summary>
		/// NotificationsManager calls this private method by its name, "test".
		/// </summary>
		void test() { heard++; }
	}


	[Fact]
	public void TestPostNotifiesItsListenersOnStartAndOnItsButton()
	{
		World();
		TestListener listener = new GameObject("Listener").AddComponent<TestListener>();
		NotificationsManager.Instance.AddListener(listener, "test");
		new GameObject("Poster").AddComponent<testPost>();
		Frames(1, 0.05f);
		Assert.Equal(0, listener.heard);
		Frames(2, 0.1f);
		// Nothing is heard after 0.05 s, one post arrives after 0.25 s, and the button adds a
		// second one.
		Assert.Equal(1, listener.heard);
		UnityPlayer.ClickGui("post");
		Frames(1, 0.1f);
		Assert.Equal(2, listener.heard);
	}

	[Fact]
	public void AccountWritesItsAccountsToAFileAndReadsThemBack()
	{
		World();
		// The file is deleted first, so the component must write it afresh.
		System.IO.File.Delete(@"C:\accounts");
		new GameObject("Accounts").AddComponent<Account>();
		Frames(1, 0.1f);
		// accounts is private and static, so it is read by reflection and cleared at the end so
		// that later tests start empty.
		var accounts = (Dictionary<string, List<Account>>)typeof(Account).GetField("accounts", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		Assert.Equal(new[] { "Bob", "Tom" }, accounts.Keys);
		Assert.Equal(new[] { "A:1", "B:2", "C:3" }, accounts["Bob"].Select(a => a.AccountName + ":" + a.AccountNumber));
		Assert.Equal(new[] { "A1:11", "B1:22", "C1:33" }, accounts["Tom"].Select(a => a.AccountName + ":" + a.AccountNumber));
		Assert.True(System.IO.File.Exists(@"C:\accounts"));
		accounts.Clear();
	}

	[Fact]
	public void ActionTestAndTheRecordingActionsRunThroughAnFsm()
	{
		World();
		GameObject editor = new GameObject("Editor");
		PlayMakerHashTableProxy level = editor.AddComponent<PlayMakerHashTableProxy>();
		level.referenceName = "LevelString";
		level.hashTable["LevelName"] = "01-03";
		PlayMakerHashTableProxy voids = editor.AddComponent<PlayMakerHashTableProxy>();
		voids.referenceName = "Void";
		voids.hashTable["0SpaceEditInfo"] = "a";
		voids.hashTable["1SpaceEditInfo"] = "b";
		PlayMakerArrayListProxy modules = editor.AddComponent<PlayMakerArrayListProxy>();
		modules.referenceName = "ModuleDate";
		modules.arrayList.Add(7);
		modules.arrayList.Add(8);
		GameObject cube = new GameObject("Cube");
		cube.tag = "Player";
		actionTest test = new actionTest { gameObject11 = cube };
		test.Reset();
		List<string> log = new List<string>();
		// Log lines are captured so the upload can be checked; the finally block restores console
		// output.
		UnityPlayer.Log = log.Add;
		try
		{
			PlayMakerFSM fsm = editor.AddComponent<PlayMakerFSM>();
			fsm.Fsm.AddState("Check", new CheckIsRecording()).AddTransition("Yes", "Start");
			fsm.Fsm.AddState("Start", new StartRecordingEditorLevel()).AddTransition("Yes", "Stop");
			fsm.Fsm.AddState("Stop", new StopRecordingEditorLevel()).AddTransition("Yes", "Move");
			fsm.Fsm.AddState("Move", new UploadMove()).AddTransition("Yes", "Upload");
			fsm.Fsm.AddState("Upload", new UploadData { gameObject = new FsmOwnerDefault() }).AddTransition("Yes", "Test");
			fsm.Fsm.AddState("Test", test).AddTransition("FINISHED", "End");
			fsm.Fsm.AddState("End");
			Frames(1, 0.1f);
			Assert.Equal("End", fsm.ActiveStateName);
		}
		finally
		{
			UnityPlayer.Log = Console.WriteLine;
		}
		// Each hash's values and the list's items are joined with commas into one JSON field per
		// proxy.
		Assert.Contains("上傳JSON : {\"LevelString\":\"01-03\",\"Void\":\"a,b\",\"ModuleDate\":\"7,8\"}", log);
		Assert.Equal("Cube here we go !", test.fmsstring.Value);
		Assert.Equal(60f, test.health.Value);
		Assert.Equal("Player", test.stag.Value);
		// actionTest reads the cube's name and tag into its FSM variables.
		Assert.Equal(2, test.mint.Value);
	}

	[Fact]
	public void CreateObjBuildsOneQuestPanelPerInfoPart()
	{
		// Both table loaders (the patch bundles, then the local tables) read file/xml/Info.
		foreach (bool local in new[] { false, true })
		{
			// These statics keep what a load put in them, so they are cleared before each world is
			// built.
			ValueSetting.part = 0;
			ValueSetting.title.Clear();
			ValueSetting.number.Clear();
			ValueSetting.img.Clear();
			ValueSetting.text.Clear();
			MainScene.RunLocal = local;
			World();
			Assert.True(TestGame.RunToBigMap());
			// Both loaders read two parts from the Info table.
			Assert.Equal(2, ValueSetting.part);
		}
		GameObject info = new GameObject("InfoBox");
		Transform t = info.transform;
		foreach (string n in new[] { "info", "SubPanel", "Table" })
		{
			GameObject c = new GameObject(n);
			c.transform.parent = t;
			t = c.transform;
		}
		// CreateObj looks for the info/SubPanel/Table path built above and adds one panel per part
		// under Table.
		info.AddComponent<CreateObj>();
		Frames(1, 0.1f);

		Transform quest = info.transform.Find("info/SubPanel/Table/0");
		Assert.Equal("Play", quest.Find("Title").GetComponent<UILabel>().text);
		Transform tween = quest.Find("Tween");
		Assert.False(tween.gameObject.activeSelf);
		UISprite pic = tween.GetComponentsInChildren<UISprite>(true).Single(x => x.name == "0");
		Assert.Equal("Tap@48", pic.spriteName + "@" + pic.height);
		// The two lines of the first panel are 48 apart, at y -88 and -136.
		Assert.Equal(new[] { "Tap to jump.@-88", "Pick up the buns.@-136" }, tween.GetComponentsInChildren<UILabel>(true).Select(l => l.text + "@" + l.transform.localPosition.y));
		// The base height is 70 plus 24 per unit: 70 + 6 × 24 = 214 here, and 70 + 2 × 24 = 118
		// for the shop panel.
		Assert.Equal(70 + 6 * 24, tween.Find("Base").GetComponent<UISprite>().height);
		Assert.NotNull(tween.Find("Base").GetComponent<BoxCollider>());
		Transform shop = info.transform.Find("info/SubPanel/Table/1");
		Assert.Equal("Shop@-59", shop.Find("Title").GetComponent<UILabel>().text + "@" + shop.localPosition.y);
		Assert.Equal(new[] { "Buy roles with coins.@-40" }, shop.Find("Tween").GetComponentsInChildren<UILabel>(true).Select(l => l.text + "@" + l.transform.localPosition.y));
		Assert.Equal(70 + 2 * 24, shop.Find("Tween/Base").GetComponent<UISprite>().height);
		// part is static, so it is cleared for later tests.
		ValueSetting.part = 0;
	}

	struct Inner
	{
		public short a;
		public float b;
	}

	/// <summary>
	/// GDataReader reads the fields in declaration order. The SizeConst values fix the array
	/// lengths it reads: 2 ushorts, 3 bytes and 2 Inners.
	/// </summary>
	struct Row
	{
		public int id;
		public string name;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
		public ushort[] pair;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 3)]
		public byte[] raw;
		public Inner inner;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
		public Inner[] inners;
		public bool flag;
	}

	[Fact]
	public void GDataReaderFillsStructsFieldByFieldFromTheStream()
	{
		System.IO.MemoryStream ms = new System.IO.MemoryStream();
		System.IO.BinaryWriter w = new System.IO.BinaryWriter(ms);
		foreach (string name in new[] { "龍貓", "" })
		{
			byte[] utf8 = System.Text.Encoding.UTF8.GetBytes(name);
			// A string is written as a ushort byte count followed by UTF-8 bytes. For example,
			// "龍貓" is 2 characters and 6 bytes.
			w.Write(7); w.Write((ushort)utf8.Length); w.Write(utf8);
			w.Write((ushort)300); w.Write((ushort)2);
			w.Write(new byte[] { 9, 8, 7 });
			w.Write((short)-5); w.Write(1.5f);
			w.Write((short)1); w.Write(2.5f); w.Write((short)3); w.Write(4.5f);
			w.Write(true);
		}
		// A trailing double checks that the second row stops exactly where the next value begins.
		w.Write(6.25);
		ms.Position = 0;
		System.IO.BinaryReader r = new System.IO.BinaryReader(ms);

		Row row = new Row();
		GDataReader.ReadStruct(r, ref row);
		Assert.Equal(7, row.id);
		Assert.Equal("龍貓", row.name);
		Assert.Equal(new ushort[] { 300, 2 }, row.pair);
		Assert.Equal(new byte[] { 9, 8, 7 }, row.raw);
		Assert.Equal(-5, row.inner.a);
		Assert.Equal(1.5f, row.inner.b);
		Assert.Equal(new[] { "1:2.5", "3:4.5" }, row.inners.Select(i => i.a + ":" + i.b));
		Assert.True(row.flag);
		GDataReader.ReadStruct(r, ref row);
		Assert.Equal("", row.name);
		Assert.True(row.flag);
		double d = 0;
		GDataReader.ReadValue(r, ref d);
		Assert.Equal(6.25, d);
		// The stream is read to its end, so no byte is skipped or read twice.
		Assert.Equal(ms.Length, ms.Position);
	}

	class Observer : INotification
	{
		public List<Notification> seen = new List<Notification>();
		public void OnNotify(Notification notify) { seen.Add(notify); }
	}

	[Fact]
	public void NotificationCenterDeliversPostsToTheObserversOfThatName()
	{
		World();
		Observer a = new Observer(), b = new Observer();
		NotificationCenter center = NotificationCenter.DefaultCenter;
		Assert.Same(center, GameObject.Find("Defalut Notification Center").GetComponent<NotificationCenter>());
		center.AddObserver(a, "jump");
		// a is added twice for "jump" but receives the first post only once, and after
		// RemoveObserver it hears nothing more.
		center.AddObserver(a, "jump");
		center.AddObserver(b, "jump");
		center.AddObserver(b, "land");
		center.PostNotification(this, "jump");
		center.RemoveObserver(a, "jump");
		center.PostNotification(this, "jump", "high");
		center.PostNotification(this, "swim");
		center.PostNotification(this, "");
		Assert.Single(a.seen);
		Assert.Same(this, a.seen[0].m_sender);
		// b hears both "jump" posts, and the second carries the data "high"; "land" is never
		// posted, so b gets nothing for it.
		Assert.Equal(new[] { "jump", "jump" }, b.seen.Select(n => n.m_name));
		Assert.Equal("high", b.seen[1].m_data);
		Assert.Same(center, NotificationCenter.DefaultCenter);
	}

	[Fact]
	public void FunctionExtensionKeepsLineFilesAndHashesMd5()
	{
		World();
		Assert.False(FunctionExtension.CheckFile("Cash.txt"));
		Assert.Empty(FunctionExtension.LoadTxtFile("Cash.txt"));
		// Each call appends one line to the file in the persistent data folder.
		FunctionExtension.CreateTxtFile("PlayID = 7", "Cash.txt");
		FunctionExtension.CreateTxtFile("www.text = 0", "Cash.txt");
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(UnityPlayer.PersistentDataPath, "Cash.txt")));
		Assert.Equal(new[] { "PlayID = 7", "www.text = 0" }, FunctionExtension.LoadTxtFile("Cash.txt").ToArray(typeof(string)));
		FunctionExtension.DeleteTxtFile("Cash.txt");
		Assert.False(FunctionExtension.CheckFile("Cash.txt"));

		// ToMD5Code returns uppercase hexadecimal for both strings and byte arrays.
		Assert.Equal("900150983CD24FB0D6963F7D28E17F72", "abc".ToMD5Code());
		Assert.Equal("D41D8CD98F00B204E9800998ECF8427E", new byte[0].ToMD5Code());
	}

	[Fact]
	public void MessengerHelperDropsTheNonPermanentListenersOnEachLevelLoad()
	{
		World();
		// eventTable is static, so earlier entries for these names are removed before counting.
		Messenger.eventTable.Remove("show01");
		Messenger.eventTable.Remove("GetQQFriend");
		int shown = 0, friends = 0;
		Messenger.AddListener("show01", new Callback(delegate { shown++; }));
		Messenger.AddListener("GetQQFriend", new Callback(delegate { friends++; }));
		Messenger.MarkAsPermanent("GetQQFriend");
		Messenger.Broadcast("show01");
		Application.LoadLevel("01-01");
		Frames(1, 0.1f);
		Messenger.Broadcast("show01");
		Messenger.Broadcast("GetQQFriend");
		// Loading a level drops the "show01" listener and keeps the permanent "GetQQFriend" one.
		Assert.Equal(1, shown);
		Assert.Equal(1, friends);

		Messenger.AddListener("show01", new Callback(delegate { shown++; }));
		Application.LoadLevel("01-02");
		Frames(1, 0.1f);
		Messenger.Broadcast("show01");
		// A listener added after the first load is dropped by the next load as well.
		Assert.Equal(1, shown);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(MessengerHelper)));
	}
}

static class ActionSetup
{
	/// <summary>
	/// Runs the setter on the object and returns the same object, so an action can be configured
	/// inside the Chain call.
	/// </summary>
	public static T With<T>(this T a, Action<T> set)
	{
		set(a);
		return a;
	}
}
