// Stand-in for NGUI's widgets, panel, input, toggle, font and atlas (the NGUI library is not available here).
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	Material mMat;
	Texture mTex;

	public virtual Material material { get { return mMat; } set { mMat = value; } }
	public virtual Texture mainTexture
	{
		get { return mTex != null ? mTex : (material != null ? material.mainTexture : null); }
		set { mTex = value; }
	}

	public virtual void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex == null) return;
		width = tex.width;
		height = tex.height;
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	UIFont mFont;

	public UIFont font
	{
		get { return mFont; }
		set
		{
			mFont = value;
			if (value != null && value.dynamicFont != null) NGUIText.dynamicFont = value.dynamicFont;
		}
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public float fillAmount = 1f;

	public override void MakePixelPerfect()
	{
		UISpriteData sd = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sd == null) return;
		width = sd.width;
		height = sd.height;
	}
}

public class UITexture : UIWidget
{
	public override Material material
	{
		get
		{
			// This stub creates an empty Material on first read; NGUI's UITexture leaves material
			// null until one is assigned.
			if (base.material == null) base.material = new Material();
			return base.material;
		}
		set { base.material = value; }
	}
}

public class UIPanel : MonoBehaviour
{
	public int depth;
}

public class UIInput : MonoBehaviour
{
	public string text = "";
}

public class UIToggle : MonoBehaviour
{
	public bool startsActive;
	/// <summary>
	/// A plain field here; setting value in NGUI also fires the toggle's change notifications.
	/// </summary>
	public bool value;
}

public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		foreach (UISpriteData sd in spriteList) if (sd.name == name) return sd;
		return null;
	}
}

public class UIFont : MonoBehaviour
{
	public Font dynamicFont;
	public string spriteName;
}

public static class NGUIText
{
	public static Font dynamicFont;
}
