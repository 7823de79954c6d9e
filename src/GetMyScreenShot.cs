/*
 * Shows the latest screenshot from GetScreenShots. OnEnter finds the UITexture on fsmobj, and
 * OnUpdate polls the static capture flag each frame while the state is active.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("zentarenAction")]
[Tooltip("取得玩家ScreenShot")]
public class GetMyScreenShot : FsmStateAction
{
	public FsmTexture fsmTexture;
	private Texture2D tempTexture2d;
	private UITexture uitexture;
	public FsmGameObject fsmobj;
	private string path = Application.persistentDataPath;

	public GetMyScreenShot()
	{
	}

	public override void OnEnter()
	{
		if (this.fsmobj != null)
		{
			this.uitexture = this.fsmobj.Value.GetComponent<UITexture>();
		}
	}

	public override void OnUpdate()
	{
		if (GetScreenShots.hasCaptureScreenShot)
		{
			this.tempTexture2d = GetScreenShots.mytexture;
			this.fsmTexture.Value = this.tempTexture2d;
			if (this.uitexture != null)
			{
				this.uitexture.mainTexture = this.tempTexture2d;
			}
			// Clearing the shared flag consumes the capture, so each capture is applied once.
			GetScreenShots.hasCaptureScreenShot = false;
		}
	}
}
