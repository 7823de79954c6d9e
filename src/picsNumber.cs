/*
 * Draws an integer as a row of digit images in OnGUI. Each digit picks, by its value as an index,
 * one of the objects loaded from Resources "Textures" on entry. OnGUI chooses the start x from the
 * digit count; DrawImageNumber draws left to right.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("將 數 字 轉 換 成 圖 片 ")]
public class picsNumber : FsmStateAction
{//數量對應著Resources底下的0-9圖片
	private Object[] textnumber ;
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
	
	public override void OnEnter()
	{
		textnumber = Resources.LoadAll("Textures");
	}

	public override void OnGUI()
	{
		if(option )
		{
			// Keeps two digits: 7 gives "107", then "07", and 123 gives "23". A negative value
			// leaves fewer than three characters, so Substring throws.
			chars =  (number.Value + 100).ToString().Substring(1,2).ToCharArray();
		}
		else 
			chars = number.ToString().ToCharArray();
		
		ii = chars.Length;
		
		// Lengths 1, 2 and 3 shift the start left by 0, 0.5 and 1 step; other lengths draw
		// nothing.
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
	private void DrawImageNumber(float x, float y, FsmInt number, Object[] textnumber)
	{
		number.Value = number.Value;
		Texture2D _tt = (Texture2D)textnumber[1];
		width = _tt.width * scaleX ;
		height = _tt.height;
		foreach(char ch in chars)
		{
			int i = int.Parse(ch.ToString());
			GUI.DrawTexture(new Rect(x,y,width,height), (Texture2D)textnumber[i]);
			// The step is width minus offsetX; width is 0 until the first draw sets it.
			x = x + width - offsetX;
		}
	}
}
