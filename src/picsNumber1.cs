/*
 * Draws an integer as a row of digit images in OnGUI, taking digit textures from the inspector
 * array textnumber by digit value. OnGUI centres the row by its digit count, and DrawImageNumber
 * places the digits left to right.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("將 數 字 轉 換 成 圖 片 ")]
public class picsNumber1 : FsmStateAction
{
	[RequiredField]
	public FsmTexture[] textnumber ;


	public FsmInt number;
	[Tooltip("横 向 位 置 起 始 值")]
	public float x;
	[Tooltip("縱 向 位 置 起 始 值")]
	public float y;
	[Tooltip("距 離 偏 移")]
	public float offsetX;
	
	private float width;
	private float height;
	private int ii;
	private char[] chars;
	private float a;
	[Tooltip("是 否 十 位 數 補 零")]
	public bool option;
	[Tooltip("縮 放 圖 片")] 
	public float  scaleX = 1;//縮放比例
	private float ipadScale = 2;
	
	public override void OnGUI()
	{
		if(option )
		{
			// Two digits are kept: 7 gives "07" and 123 gives "23". A negative value makes
			// Substring throw.
			chars =  (number.Value + 100).ToString().Substring(1,2).ToCharArray();
		}
		else 
			chars = number.ToString().ToCharArray();
		
		ii = chars.Length;
		
		// Example: x 100, width 40, offsetX 10, two digits: the start is 100 - 20 + 5 = 85.
		switch (ii)
		{
		case 1:
			a = 0;
			DrawImageNumber(  x-width*a + offsetX*a, y, number, textnumber);
			break;
		case 2:
			a = 0.5f;
			DrawImageNumber( x-width*a + offsetX*a, y, number, textnumber);
			break;
		case 3:
			a = 1;
			DrawImageNumber(   x-width*a + offsetX*a, y, number, textnumber);
			break;
		}
	}
	private void DrawImageNumber(float x, float y, FsmInt number, FsmObject[] textnumber)
	{
		number.Value = number.Value;
		// Every digit is sized like textnumber[0], with width scaled by scaleX.
		FsmTexture _tt =   (FsmTexture)textnumber[0];
		width = _tt.Value .width * scaleX ;
		height = _tt.Value.height;
		foreach(char ch in chars)
		{
			int i = int.Parse(ch.ToString());
			GUI.DrawTexture( new Rect(x,y,width,height), ((FsmTexture )textnumber[i]).Value);
			x = x + width - offsetX;
		}
	}
}
