/*
 * Reads the target scene name from the FSM string variable named by getFsmString. It then loads
 * that scene asynchronously with activation held back, driving a fill sprite and a percent label
 * until loading reaches 0.9, and then lets the scene activate.
 */
using UnityEngine;
using System.Collections;

public class preload : MonoBehaviour {
	
	public PlayMakerFSM playmakerFsm;
	private string levelname;
	private AsyncOperation async;
	public UISprite UISprite;
	public UILabel uilabel;
	private float p;
    public string getFsmString;
	
	void Awake () {
		this.UISprite.fillAmount = 0;
	    HutongGames.PlayMaker.FsmString fsmStr = playmakerFsm.FsmVariables.GetFsmString(getFsmString);
        levelname = fsmStr.Value;
	}
	 
	// Use this for initialization
	void Start () {
		StartCoroutine(NextScene());
	}

	public IEnumerator NextScene(){
		async = Application.LoadLevelAsync(levelname);
        // With activation held, Unity stops progress at 0.9 and isDone stays false, so the loop
        // ends on the 0.9 test.
        async.allowSceneActivation = false;
        while (!async.isDone && async.progress < 0.9f)
        {
        	// Scales 0.9 to about full, e.g. progress 0.45 gives fill 0.505 and label 50.
        	UISprite.fillAmount = async.progress * 1.122222f;
			p = async.progress * 112.22222f;
			int pFloor=Mathf.FloorToInt(p);
			uilabel.text = pFloor.ToString();
            yield return null;
        }
		async.allowSceneActivation = true;
		yield return async;
	}
}
