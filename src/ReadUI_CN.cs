/*
 * Passes each UI text table that ReadLocalData filled to SetUIData.SetUi with a short type tag. It
 * also holds a loader that copies text from an XML asset into the cn field of matching entries.
 * The loader flattens every row's attributes into one list, treats that list as id/text pairs, and
 * matches each entry's no against the ids.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;

public static class ReadUI_CN
{
	/// <summary>
	/// Row and column counts of the last XML loaded; they are shared across calls and overwritten
	/// each time.
	/// </summary>
	static int mRow = 0;
	static int mColumn = 0;
	
	public static void Init_CN()
	{
		Debuger.Log ("Init_CN");
		
		SetUIData.SetUi(ReadData.uitextarray01, "U1");
		SetUIData.SetUi(ReadData.uitextarray02, "U2");
		SetUIData.SetUi(ReadData.uitextarray03, "U3");
		SetUIData.SetUi(ReadData.uitextarray04, "U4");
		SetUIData.SetUi(ReadData.uitextarray06, "U6");
		SetUIData.SetUi(ReadData.uitextarray_t, "UT");
		SetUIData.SetUi(ReadData.uitextarray_team, "U_Tem");
		
	}
	
	/// <summary>
	/// Takes the XML from ValueSetting.BUNDLE_XML unless LOCAL_GAME_FLAG is set, in which case it
	/// uses Resources. A null asset leaves cnData empty, and no cn field changes.
	/// </summary>
	static void LoadCNUIXmlInit(string type, string path)
	{
		int i, j;
		int k;
		List<string> cnData = new List<string>();
		TextAsset uiXmlData;

		if(!ValueSetting.LOCAL_GAME_FLAG)
		{
			uiXmlData = ValueSetting.BUNDLE_XML.assetBundle.Load(path) as TextAsset;
		}
		else
		{
			uiXmlData = Resources.Load (path) as TextAsset;
	    }
		
		if (uiXmlData != null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(new MemoryStream(uiXmlData.bytes));
			XmlNode cnNode = xmlDoc.FirstChild;
			
			mRow = cnNode.ChildNodes.Count;
			// The column count comes from the first row only, so every row is read with that many
			// attributes.
			mColumn = cnNode.ChildNodes[0].Attributes.Count;
			
			for(k = 0; k < mRow; ++k)
			{
				for(j = 0; j < mColumn; ++j)
				{
					XmlAttribute itAttr = cnNode.ChildNodes[k].Attributes[j];
					cnData.Add (itAttr.Value);
				}
			}

		}

		switch(type)
		{
		case "U1":
			for(i = 0; i < ReadData.uitextarray01.Length;++i)
			{
				// Steps by two because cnData holds an id followed by its text. For example, a row
				// with attribute values A1 and Start gives cnData [A1, Start], so an entry whose
				// no is A1 gets cn Start. The first matching id wins, and the pairs only line up
				// with rows when each row has an even number of attributes.
				for(j = 0; j < cnData.Count;j+=2)
				{
					if(ReadData.uitextarray01[i].no == cnData[j])
					{
						ReadData.uitextarray01[i].cn = cnData[j + 1];
						break;
					}
				}
			}
			break;
		case "U2":
		    for(i = 0; i < ReadData.uitextarray02.Length;++i)
		    {
				for(j = 0; j < cnData.Count;j+=2)
				{
					if(ReadData.uitextarray02[i].no == cnData[j])
					{
						ReadData.uitextarray02[i].cn = cnData[j + 1];
						break;
					}
				}
			}
			break;
		case "U3":
		    for(i = 0; i < ReadData.uitextarray03.Length;++i)
		    {
				for(j = 0; j < cnData.Count;j+=2)
				{
					if(ReadData.uitextarray03[i].no == cnData[j])
					{
						ReadData.uitextarray03[i].cn = cnData[j + 1];
						break;
					}
				}
			}
			break;
		case "U4":
		    for(i = 0; i < ReadData.uitextarray04.Length;++i)
		    {
				for(j = 0; j < cnData.Count;j+=2)
				{
					if(ReadData.uitextarray04[i].no == cnData[j])
					{
						ReadData.uitextarray04[i].cn = cnData[j + 1];
						break;
					}
				}
			}
			break;
		case "U6":
		    for(i = 0; i < ReadData.uitextarray06.Length;++i)
		    {
				for(j = 0; j < cnData.Count;j+=2)
				{
					if(ReadData.uitextarray06[i].no == cnData[j])
					{
						ReadData.uitextarray06[i].cn = cnData[j + 1];
						break;
					}
				}
			}
			break;
		case "UT":
		    for(i = 0; i < ReadData.uitextarray_t.Length;++i)
		    {
				for(j = 0; j < cnData.Count;j+=2)
				{
					if(ReadData.uitextarray_t[i].no == cnData[j])
					{
						ReadData.uitextarray_t[i].cn = cnData[j + 1];
						break;
					}
				}
			}
			break;
		case "UTeam":
			for(i = 0; i < ReadData.uitextarray_team.Length;++i)
		    {
				for(j = 0; j < cnData.Count;j+=2)
				{
					if(ReadData.uitextarray_team[i].no == cnData[j])
					{
						ReadData.uitextarray_team[i].cn = cnData[j + 1];
						break;
					}
				}
			}
			break;
		}
    }
}

public class SendActionAnalytics : MonoBehaviour
{

}
