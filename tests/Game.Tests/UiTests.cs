using System;
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Holoville.HOTween;
using UnityEngine;
using Xunit;

public class UiTests
{
	static void World()
	{
		UnityPlayer.Reset();
		FsmVariables.ResetGlobals();
		UnityPlayer.ScreenWidth = 1280;
		UnityPlayer.ScreenHeight = 720;
	}

	// Frames of a fixed game-time length, so tweens advance without waiting.
	static void Frames(int n, float dt)
	{
		for (int i = 0; i < n; i++)
		{
			UnityPlayer.AdvanceTime(dt);
			UnityPlayer.Step();
		}
	}

	static bool Until(Func<bool> done)
	{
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
		for (int i = 0; i < states.Length; i++)
			fsm.Fsm.AddState(states[i].name, states[i].action).AddTransition("Done", i + 1 < states.Length ? states[i + 1].name : "End");
		fsm.Fsm.AddState("End");
		fsm.Fsm.StartState = states[0].name;
		return fsm;
	}

	// What the editor leaves in the base class's fields, which the actions' own Reset does not set.
	static T Tween<T>(T a, GameObject target, float duration) where T : HoTweenFsmAction
	{
		a.Reset();
		a.finishEvent = FsmEvent.GetFsmEvent("Done");
		a.stopOnExit = new FsmBool();
		a.loopDontFinish = new FsmBool();
		a.realTime = new FsmBool();
		typeof(T).GetField("obj01").SetValue(a, Target(target));
		typeof(T).GetField("duration").SetValue(a, duration);
		if (typeof(T).GetField("delayTime") != null) typeof(T).GetField("delayTime").SetValue(a, 0f);
		return a;
	}

	static void Close(float expected, float actual)
	{
		Assert.True(Math.Abs(expected - actual) < 0.05f, "expected " + expected + " got " + actual);
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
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

		Frames(2, 0.25f);
		Assert.Equal("MoveTo", fsm.ActiveStateName);
		Assert.InRange(cube.transform.position.y, 0.5f, 1.5f);
		Assert.True(cube.GetComponent<HoTweenFSMEvents>() == null);

		Assert.True(Until(() => fsm.ActiveStateName == "MoveFrom"));
		Near(Vector3.zero, cube.transform.position);
		Assert.True(Until(() => fsm.ActiveStateName == "RotateTo"));
		Near(new Vector3(1 * aspect + 1, 2, 0), cube.transform.position);
		HoTweenFSMEvents events = cube.GetComponent<HoTweenFSMEvents>();
		Assert.Same(fsm.Fsm.GetState("RotateTo").Actions[0], events.hotweenFSMAction);

		Assert.True(Until(() => fsm.ActiveStateName == "RotateFrom"));
		Near(Vector3.zero, cube.transform.eulerAngles);
		Assert.True(Until(() => fsm.ActiveStateName == "ScaleFrom"));
		Near(new Vector3(0, 90, 30), cube.transform.eulerAngles);
		Near(new Vector3(0.5f, 0.5f, 0.5f), cube.transform.localScale);
		Assert.True(Until(() => fsm.ActiveStateName == "End"));
		Near(new Vector3(3, 3, 3), cube.transform.localScale);
		Assert.True(cube.GetComponent<HoTweenFSMEvents>() == null);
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
		Near(new Vector3(2, 2, 2), cube.transform.localScale);
		Near(new Vector3(1280f / 720f, 1, 0), cube.transform.position);
		mark.transform.position = new Vector3(2, 3, 0);
		Frames(2, 1f);
		Near(new Vector3(2 * 1280f / 720f, 3, 0), cube.transform.position);

		fsm.Fsm.Event("Stop");
		mark.transform.position = Vector3.zero;
		Frames(2, 1f);
		Near(new Vector3(2 * 1280f / 720f, 3, 0), cube.transform.position);
		fsm.Fsm.Event("Rotate");
		Frames(2, 1f);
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
		Near(new Vector3(0, 5, 0), ball.transform.position);
		script.SendMessage("OnClick");
		Near(new Vector3(0, -2, 0), ball.transform.position);
		Frames(1, 0.75f);
		Assert.InRange(ball.transform.position.y, 1f, 4f);
		script.SendMessage("OnClick");
		Near(new Vector3(0, -2, 0), ball.transform.position);
		Frames(2, 1f);
		Near(new Vector3(0, 5, 0), ball.transform.position);
	}

	static T Add<T>(string name, Action<T> set = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		go.SetActive(true);
		return c;
	}

	[Fact]
	public void ScalingComponentsFitTheUiToTheResolutionStyleOfA600x1024Screen()
	{
		World();
		UnityPlayer.ScreenWidth = 600;
		UnityPlayer.ScreenHeight = 1024;
		Add<machineStyleDetective>("Detective").gameObject.AddComponent<AndoridDetective>();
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
		Assert.Equal(3, machineStyleDetective.myResolutionStyle);
		Assert.Equal(1.06f, cam1.orthographicSize);
		Assert.Equal(1.1f, cam2.orthographicSize);
		Near(new Vector3(300, 512, 0), panel.transform.localPosition);
		Near(new Vector3(1024 / 960f, 1024 / 960f, 1), ipadUi.transform.localScale);
		Near(new Vector3(0.9f, 0.9f, 1), movedPanel.transform.localScale);
		Near(new Vector3(0, 0, 7), movedPanel.transform.localPosition);
		Near(new Vector3(512, 512, 1), diagram.transform.localScale);
		Near(new Vector3(624, 624, 624), maid.transform.localScale);
		Near(new Vector3(10, 26, 0) * 1.06f * 0.9f, GameObject.Find("Translate").transform.localPosition);
		Assert.Equal(0.08f, ps.startSize);
		Near(new Vector3(0.8f, 0.8f, 0.8f), arrow.transform.localScale);

		temCote.transform.localPosition = new Vector3(5, 5, 5);
		label.transform.localPosition = new Vector3(1, 1, 1);
		UnityPlayer.ScreenWidth = 1200;
		UnityPlayer.ScreenHeight = 1920;
		Frames(1, 0.1f);
		Near(Vector3.zero, temCote.transform.localPosition);
		Near(new Vector3(320, 5, 0), label.transform.localPosition);
		Near(new Vector3(600, 960, 0), panel.transform.localPosition);
		Near(new Vector3(2, 2, 1), ipadUi.transform.localScale);
	}

	[Fact]
	public void OffsetNguiXShiftsFromTheStartingXOnIpadWidthsOnly()
	{
		World();
		UnityPlayer.ScreenWidth = 768;
		UnityPlayer.ScreenHeight = 1024;
		GameObject label = new GameObject("Label");
		label.transform.localPosition = new Vector3(320, 5, 0);
		Add<offsetNGUIX>("Offset", o => o.obj = label);
		Frames(3, 0.1f);
		Near(new Vector3(366, 5, 0), label.transform.localPosition);
		UnityPlayer.ScreenWidth = 1536;
		Frames(3, 0.1f);
		Near(new Vector3(747, 5, 0), label.transform.localPosition);
		UnityPlayer.ScreenWidth = 1280;
		Frames(1, 0.1f);
		Near(new Vector3(320, 5, 0), label.transform.localPosition);
	}

	[Fact]
	public void HotweenMoveToAndRotateToFinishAfterTheirTimeoutEvenIfTheTweenRunsOn()
	{
		World();
		GameObject mover = new GameObject("Mover"), turner = new GameObject("Turner");
		HotweenMoveTo move = Tween(new HotweenMoveTo(), mover, 10f).With(a => a.vector3Position = new Vector3(1, 2, 0));
		HotweenRotateTo turn = Tween(new HotweenRotateTo(), turner, 10f).With(a => a.vector3Rotate = new Vector3(0, 90, 0));
		PlayMakerFSM fsm = Chain(mover, ("Slow", move));
		fsm.Fsm.AddState("Turn", turn).AddTransition("Done", "End");
		fsm.Fsm.GetState("End").AddTransition("Turn", "Turn");

		Frames(4, 0.5f);
		Assert.Equal("End", fsm.ActiveStateName);
		fsm.Fsm.Event("Turn");
		Frames(4, 0.5f);
		Assert.Equal("End", fsm.ActiveStateName);
		Frames(10, 1f);
		Near(new Vector3(1280f / 720f, 2, 0), mover.transform.position);
		Near(new Vector3(0, 90, 0), turner.transform.eulerAngles);
		Near(Vector3.zero, turner.transform.position);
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
		Assert.Equal(1f, bar.fillAmount);
		energy.Value = 4;
		Frames(1, 0.1f);
		Assert.Equal(0.4f, bar.fillAmount, 4);
		Assert.Equal("Show", fsm.ActiveStateName);

		fsm.Fsm.Event("Done");
		fsm.Fsm.Event("Text");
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
		UnityPlayer.Step();
		Vector2 w0 = water.material.mainTextureOffset, r0 = river.material.GetTextureOffset("_MainTex"), l0 = lava.material.GetTextureOffset("_BumpMap");

		Frames(2, 0.5f);
		Close(w0.x + 0.5f, water.material.mainTextureOffset.x);
		Close(w0.y + 0.5f, water.material.mainTextureOffset.y);
		Close(r0.x + 1f, river.material.GetTextureOffset("_MainTex").x);
		Close(-r0.x - 1f, river.material.GetTextureOffset("_Detail").x);
		Close(2f, lava.material.GetTextureOffset("_MainTex").y);
		Close(l0.x + 3f, lava.material.GetTextureOffset("_BumpMap").x);

		river.enabled = false;
		Frames(1, 1f);
		Close(r0.x + 1f, river.material.GetTextureOffset("_MainTex").x);
		river.enabled = true;
		Frames(1, 1f);
		Close(r0.x + 3f, river.material.GetTextureOffset("_MainTex").x);
	}
}

static class ActionSetup
{
	public static T With<T>(this T a, Action<T> set)
	{
		set(a);
		return a;
	}
}
