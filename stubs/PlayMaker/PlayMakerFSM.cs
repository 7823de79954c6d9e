// Stand-in for PlayMaker's components PlayMakerFSM and PlayMakerGUI (the library is not available here).
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	Fsm fsm;

	public Fsm Fsm
	{
		get
		{
			if (fsm == null) fsm = new Fsm { Owner = this };
			return fsm;
		}
	}

	public FsmVariables FsmVariables { get { return Fsm.Variables; } }
	public string FsmName { get { return Fsm.Name; } set { Fsm.Name = value; } }
	public string ActiveStateName { get { return Fsm.ActiveStateName; } }

	void Start() { Fsm.Start(); }
	void Update() { Fsm.Update(); }
	void OnGUI() { Fsm.OnGUI(); }
}

public class PlayMakerGUI : MonoBehaviour
{
}
