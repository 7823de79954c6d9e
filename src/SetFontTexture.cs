/*
 * Loads a text resource and a font at Start. It then asks both NGUI's dynamic font and the loaded
 * font to place every character of that text into their textures ahead of use.
 */
using UnityEngine;

public class SetFontTexture : MonoBehaviour
{
    string UseLang = "";
    string chineseTxt = "";
    Font baseFont = null;
    TextAsset txt = null;
    bool flag = false;

    void Start()
    {
        txt= Resources.Load("font/WORD_CT") as TextAsset;
        baseFont = Resources.Load("font/CT") as Font;
        chineseTxt = txt.text.ToString();

        NGUIText.dynamicFont.RequestCharactersInTexture(chineseTxt);

        baseFont.RequestCharactersInTexture(chineseTxt);
        Texture mymainTexture = baseFont.material.mainTexture;
    }
}
