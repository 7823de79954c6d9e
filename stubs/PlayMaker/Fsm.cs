// Stand-in for PlayMaker's state machine: Fsm, FsmState, FsmEvent, FsmStateAction (the library is not available here).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class FsmEvent
	{
		static readonly Dictionary<string, FsmEvent> events = new Dictionary<string, FsmEvent>();
		public string Name { get; private set; }
		FsmEvent(string name) { Name = name; }

		public static FsmEvent GetFsmEvent(string name)
		{
			FsmEvent e;
			if (!events.TryGetValue(name, out e)) events[name] = e = new FsmEvent(name);
			return e;
		}

		public static FsmEvent Finished { get { return GetFsmEvent("FINISHED"); } }
		public override string ToString() { return Name; }
	}

	public class FsmState
	{
		public string Name { get; private set; }
		public Fsm Fsm { get; private set; }
		public FsmStateAction[] Actions { get; private set; }
		public Dictionary<string, string> Transitions { get; private set; }

		public FsmState(Fsm fsm, string name, FsmStateAction[] actions)
		{
			Fsm = fsm;
			Name = name;
			Actions = actions;
			Transitions = new Dictionary<string, string>();
		}

		public FsmState AddTransition(string eventName, string toState)
		{
			Transitions[eventName] = toState;
			return this;
		}
	}

	public abstract class FsmStateAction
	{
		internal bool Entered;
		public Fsm Fsm { get; internal set; }
		public FsmState State { get; internal set; }
		public GameObject Owner { get { return Fsm.GameObject; } }
		public bool Finished { get; set; }
		public bool Enabled { get; set; }

		protected FsmStateAction() { Enabled = true; }

		public virtual void Reset() { }
		public virtual void Awake() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual void OnExit() { }
		public virtual void OnGUI() { }
		public void Finish() { Finished = true; }
		public Coroutine StartCoroutine(IEnumerator routine) { return Fsm.Owner.StartCoroutine(routine); }
	}

	public class Fsm
	{
		readonly List<FsmState> states = new List<FsmState>();
		FsmState pending;
		bool busy, finishedSent;

		public string Name { get; set; }
		public PlayMakerFSM Owner { get; set; }
		public GameObject GameObject { get { return Owner == null ? null : Owner.gameObject; } }
		public FsmVariables Variables { get; set; }
		public string StartState { get; set; }
		public FsmState ActiveState { get; private set; }
		public string ActiveStateName { get { return ActiveState == null ? "" : ActiveState.Name; } }
		public bool Started { get; private set; }
		public FsmState[] States { get { return states.ToArray(); } }

		public Fsm()
		{
			Name = "FSM";
			Variables = new FsmVariables();
		}

		public FsmState AddState(string name, params FsmStateAction[] actions)
		{
			FsmState state = new FsmState(this, name, actions);
			foreach (FsmStateAction a in actions)
			{
				a.Fsm = this;
				a.State = state;
			}
			states.Add(state);
			if (StartState == null) StartState = name;
			return state;
		}

		public FsmState GetState(string name)
		{
			return states.Find(s => s.Name == name);
		}

		public void Start()
		{
			if (Started) return;
			Started = true;
			foreach (FsmState s in states)
				foreach (FsmStateAction a in s.Actions) a.Awake();
			Go(GetState(StartState));
		}

		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent != null) Event(fsmEvent.Name);
		}

		// An event sent while an action runs is taken once that action returns.
		public void Event(string eventName)
		{
			string to;
			// Only the active state's own transitions are followed, since this stub has no global
			// transitions as PlayMaker does.
			if (ActiveState == null || eventName == null || !ActiveState.Transitions.TryGetValue(eventName, out to)) return;
			FsmState target = GetState(to);
			if (!busy) Go(target);
			else if (pending == null) pending = target;
		}

		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null) return null;
			return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? GameObject : ownerDefault.GameObject.Value;
		}

		public void Update() { Pass(false); }

		/// <summary>
		/// OnGUI actions run here whether or not a PlayMakerGUI component exists, unlike PlayMaker,
		/// which needs one in the scene to call them.
		/// </summary>
		public void OnGUI() { Pass(true); }

		void Pass(bool gui)
		{
			if (ActiveState == null) return;
			busy = true;
			foreach (FsmStateAction a in ActiveState.Actions)
			{
				if (!a.Enabled || a.Finished) continue;
				if (gui) a.OnGUI(); else a.OnUpdate();
				if (pending != null) break;
			}
			busy = false;
			FsmState next = pending;
			pending = null;
			Go(next ?? FinishedTarget());
		}

		FsmState FinishedTarget()
		{
			if (finishedSent) return null;
			foreach (FsmStateAction a in ActiveState.Actions)
				if (a.Enabled && !a.Finished) return null;
			finishedSent = true;
			string to;
			return ActiveState.Transitions.TryGetValue("FINISHED", out to) ? GetState(to) : null;
		}

		void Go(FsmState next)
		{
			while (next != null)
			{
				busy = true;
				if (ActiveState != null)
					foreach (FsmStateAction a in ActiveState.Actions)
						if (a.Entered)
						{
							a.Entered = false;
							a.OnExit();
						}
				pending = null;
				ActiveState = next;
				finishedSent = false;
				foreach (FsmStateAction a in next.Actions) a.Finished = false;
				foreach (FsmStateAction a in next.Actions)
				{
					if (!a.Enabled) continue;
					a.Entered = true;
					a.OnEnter();
					if (pending != null) break;
				}
				busy = false;
				next = pending ?? FinishedTarget();
				pending = null;
			}
		}
	}
}
