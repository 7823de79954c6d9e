/*
 * Builds the info panel at start from parallel ValueSetting arrays. Each part gets one Quest item
 * with its title, and inside that item's Tween child, a sprite and/or a text label for each entry.
 * The row counter tracks vertical space in 24-pixel units within one part and sets that part's
 * base height. Meanwhile index walks img and text flatly across all parts, so both arrays need at
 * least as many entries as the sum of number[]. Each Tween starts inactive, which leaves every
 * part collapsed.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class CreateObj : MonoBehaviour {
	
    private int row;
    private int index;

    // Use this for initialization
	void Start () {
        Debuger.Log("CreateObj");
        index = 0;
        Create();
	}

    private void Create()
    {
        for (int i = 0; i < ValueSetting.part; i++)
        {
            row = 0;
            #region 創建part物件
            GameObject quest = Instantiate(Resources.Load("MessagePrefab/info/Quest") as GameObject) as GameObject;
            quest.name = i.ToString();
            quest.transform.parent = this.gameObject.transform.Find("info/SubPanel/Table").gameObject.transform;
            // Parts stack 55 units apart starting at -4: i=2 gives y = -114.
            quest.transform.localPosition = new Vector3(0f, -4f+i*(-55f), 0f);
            quest.transform.localScale = Vector3.one;

            quest.transform.Find("Title").gameObject.GetComponentInChildren<UILabel>().text = ValueSetting.title[i].ToString();
            #endregion

            // The next number[i] entries belong to part i; index is not reset here, so part 1
            // starts where part 0 ended.
            for (int k = 0; k < ValueSetting.number[i]; k++)
            {
                #region 創建每列文字圖片物件
                if (ValueSetting.img[index] != string.Empty)
                {
                    UIAtlas atlas1 = (UIAtlas)Resources.Load("MessagePrefab/info/pic/Info", typeof(UIAtlas));

                    GameObject obj = Instantiate(Resources.Load("MessagePrefab/info/Sprite") as GameObject) as GameObject;
                    obj.name = k.ToString();
                    obj.transform.parent = quest.transform.Find("Tween").gameObject.transform;
                    // Entries start at y -40 and move down 24 for each row used so far: row 3
                    // gives -112.
                    obj.transform.localPosition = new Vector3(10, -40+row*(-24), 0);
                    obj.transform.localScale = Vector3.one;

                    Debuger.Log("MessagePrefab/info/"+ValueSetting.img[index]);
                    obj.GetComponent<UISprite>().atlas = atlas1;
                    obj.GetComponent<UISprite>().spriteName = ValueSetting.img[index];
                    obj.GetComponent<UISprite>().MakePixelPerfect();

                    // Sprite height is converted to rows and rounded up: a sprite 100 high gives
                    // ceil(4.15) = 5 rows.
                    row = row + (Mathf.CeilToInt(obj.GetComponent<UISprite>().height * 0.0415f));
                }
                
                if (ValueSetting.text[index] != string.Empty)
                {
                    GameObject obj = Instantiate(Resources.Load("MessagePrefab/info/Text") as GameObject) as GameObject;
                    obj.name = k.ToString();
                    obj.transform.parent = quest.transform.Find("Tween").gameObject.transform;
                    obj.transform.localPosition = new Vector3(15, -40 + row * (-24), 0);
                    obj.transform.localScale = Vector3.one;
                    obj.GetComponentInChildren<UILabel>().text = ValueSetting.text[index].ToString();

                    MatchCollection mc;
                    Regex r = new Regex("n");
                    mc = r.Matches(ValueSetting.text[index].ToString());
                    //圖片 --計算
                    if(ValueSetting.img[index] != string.Empty)
                    {
                        // Rows grow by the match count plus one, or plus two when a sprite was
                        // placed in the same entry: 3 matches with a sprite add 5.
                        row = row + mc.Count + 2;
                    }
                    else
                    {
                        row = row + mc.Count + 1;
                    }
                }
                #endregion
                index++;
            }

            #region Base套用
            // The base is sized to its content: 5 rows give 70 + 120 = 190; the BoxCollider lets
            // the base receive NGUI clicks.
            quest.transform.Find("Tween/Base").gameObject.GetComponent<UISprite>().height = 70 + row * 24;
            quest.transform.Find("Tween/Base").gameObject.AddComponent<BoxCollider>();
            #endregion

            quest.transform.Find("Tween").gameObject.SetActive(false);
        }
    }
}
