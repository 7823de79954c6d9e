/*
 * Loads the level named in a PlayMaker string variable asynchronously and shows progress on a fill
 * sprite and a label. It then reveals a hidden checkbox and waits for a click before activating
 * the scene.
 */
using UnityEngine;
using System.Collections;

public class main_preload : MonoBehaviour
{
  public PlayMakerFSM playmakerFsm ;
  public string getFsmString = "LevelMap_name";
  private string levelname ;
  private  AsyncOperation async;
  //-----------
  public UISprite UISprite;
  public UILabel  uilabel;
  public float p ;
  public UIToggle uicheckbox;
  //-----------------------
  void Awake()
  {
    this.UISprite.fillAmount = 0f;
    // The level name is read in Awake, before Start begins the load.
    HutongGames.PlayMaker.FsmString str =  playmakerFsm.FsmVariables.GetFsmString(getFsmString);
    levelname = str.Value;
    //-----------
    uicheckbox.startsActive = false;
    uicheckbox.transform.localScale = new Vector3(0.01f,0.01f,0.01f);
  }
  //------------------------
  void Start ()
  {
    StartCoroutine(NextScene());
  }

    //-------------
  public IEnumerator  NextScene()
  {
    async = Application.LoadLevelAsync(levelname);
    // With activation off, Unity holds the load at progress 0.9, so the loop ends there and the
    // checkbox is shown.
    async.allowSceneActivation = false ;
    while (!async.isDone && async.progress < 0.9f)
    { 
      // Maps progress from 0 to 0.9 onto roughly 0 to 1: progress 0.45 fills 0.505 and the label
      // shows 50.
      this.UISprite.fillAmount = async.progress*1.122222f;
      p = async.progress*112.2222f ;
      int  pFloor = Mathf.FloorToInt(p);
      uilabel.text = pFloor.ToString();
      yield return null;
    }
    //-------------------
    uicheckbox.transform.localScale = new Vector3(1f,1f,1f);
  }
    //----------------
  void OnClick()
  {
    // The scene switches only after the load has reached 0.9 and this click releases activation.
    uicheckbox.value = true ;
    async.allowSceneActivation = true;
  }
}
