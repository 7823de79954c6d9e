/*
 * Builds pop-up boxes from prefabs under Resources/MessagePrefab. Each helper loads and
 * instantiates its prefab, fills the L1 label where it has one, and parents the box under
 * Camera/Anchor of "UI Root (2D)" at unit scale. It then raises the box's UIPanel depth. An int
 * value is used as an id for FunctionExtension.GetStringMessage, and any other value is shown
 * through ToString. Most helpers also clear CheckAppPause.SHOW_EXIT_BOX_FLAG, which
 * DestroyCheckBoxMsg sets again.
 */
using UnityEngine;

public class MessageBox : MonoBehaviour
{
	public static bool HIDE_BUTTON = false;
	/// <summary>
	/// TALRIVIAProtocol casts these keys to int before passing them in, so they take the
	/// GetStringMessage branch with ids 101 to 111.
	/// </summary>
	public enum Keys { BONUS = 101, BUN_PIC = 102, BUY_FAILED = 103, ENTER = 104, NETWORK_NOT = 105, NOT_TODAY = 106, OFF_MAP = 107, ONLY_OK = 108, POWER = 109, STAR_BUY_FAILED = 110, STAR_BUY_OK = 111 }
	
	public static GameObject CreateMessageBox<T>(T value , string ScriptName = null)
	{
		CheckAppPause.SHOW_EXIT_BOX_FLAG = false;
		
		GameObject message_box = Resources.Load( "MessagePrefab/22Message" ) as GameObject;	
		
		GameObject newPob = Instantiate(message_box) as GameObject ;
			
		// GetType returns the runtime type, so a boxed int passed through the generic T still
		// matches here. A null reference value throws NullReferenceException at this point.
		if(value.GetType().ToString() == "System.Int32")
		{
			newPob.transform.Find( "L1" ).gameObject.GetComponentInChildren<UILabel>().text = FunctionExtension.GetStringMessage( System.Convert.ToInt32( value ) );
        }
        else
        {
            newPob.transform.Find( "L1" ).gameObject.GetComponentInChildren<UILabel>().text = value.ToString();
        }
		
		if(ScriptName != null)
		{
			// The string overload of AddComponent attaches the named script to the B1 button.
			// Without a ScriptName, B1 gets DeleteMessageBox.
			newPob.transform.Find( "B1" ).gameObject.AddComponent( ScriptName );
		}
		else
		{
			newPob.transform.Find( "B1" ).gameObject.AddComponent( "DeleteMessageBox" );
		}
		
		// Setting the parent keeps the world transform, so local scale and position are set
		// afterwards to centre the box on the anchor at unit scale.
		newPob.transform.parent = GameObject.Find( "UI Root (2D)" ).transform.Find( "Camera/Anchor" ).gameObject.transform; 
		newPob.transform.localScale = Vector3.one;
		//設定初始位置
		newPob.transform.localPosition = new Vector3( 0f , 0f , 0f );
		newPob.GetComponent<UIPanel>().depth = 100;

		return newPob;
	}

	/// <summary>
	/// Only builds the box: it sets no label text or button script and does not change
	/// SHOW_EXIT_BOX_FLAG.
	/// </summary>
	public static GameObject CreateFTP_MessageBox()
	{	
		GameObject message_box = Resources.Load( "MessagePrefab/26Message" ) as GameObject;	
		
		GameObject newPob = Instantiate(message_box) as GameObject ;

		newPob.transform.parent = GameObject.Find( "UI Root (2D)" ).transform.Find( "Camera/Anchor" ).gameObject.transform; 
		newPob.transform.localScale = Vector3.one;
		//設定初始位置
		newPob.transform.localPosition = new Vector3( 0f , 0f , 0f );
		newPob.GetComponent<UIPanel>().depth = 100;
		
		return newPob;
	}
	
	//--get money 顯示YourNameGetIn 的Message Object--
	public static GameObject ShowCheckBoxMsg<T>(T value , float y)
	{
		Debuger.Log( "ShowCheckBoxMsg" );
		
		CheckAppPause.SHOW_EXIT_BOX_FLAG = false;
		
		GameObject message_box = Resources.Load("MessagePrefab/29Message") as GameObject;	
		
		GameObject newPob = Instantiate(message_box) as GameObject ;
		
		newPob.transform.parent = GameObject.Find( "UI Root (2D)" ).transform.Find( "Camera/Anchor" ).gameObject.transform; 
		newPob.transform.localScale = Vector3.one;
		//setting position ---初始位置---
		newPob.transform.localPosition = new Vector3( 0f , y , 0f );
		newPob.GetComponent<UIPanel>().depth = 100;
		
		if(value.GetType().ToString() == "System.Int32")
		{
			newPob.transform.Find( "L1" ).gameObject.GetComponentInChildren<UILabel>().text = FunctionExtension.GetStringMessage(System.Convert.ToInt32(value));
		}
		else 
		{
			newPob.transform.Find( "L1" ).gameObject.GetComponentInChildren<UILabel>().text = value.ToString();
		}
		
		return newPob;
	}
	
	//--關閉 YourNameGetIn 的Message Object--
	public static void DestroyCheckBoxMsg()
	{
		CheckAppPause.SHOW_EXIT_BOX_FLAG = true;
		// Destroys whatever ValueSetting.CheckBoxMsg refers to. It therefore removes a box made by
		// ShowCheckBoxMsg only if the caller stored the returned object there.
		Destroy(ValueSetting.CheckBoxMsg);
	}
	
	/// <summary>
	/// 产生兑换错误的箱子
	/// </summary>
	public static void CreateExchangeBox()
	{
		GameObject message_box = Resources.Load( "MessagePrefab/31Message" ) as GameObject;	
		
		GameObject newPob = Instantiate(message_box) as GameObject ;
		
		newPob.transform.parent = GameObject.Find( "UI Root (2D)" ).transform.Find( "Camera/Anchor" ).gameObject.transform; 
		newPob.transform.localScale = Vector3.one;
		//初始化位置
		newPob.transform.localPosition = new Vector3( 0f , 0f , 0f );
		// Depth 150 places this box above the depth of 100 that the other helpers use.
		newPob.GetComponent<UIPanel>().depth = 150;
		
		newPob.transform.Find( "Message/B1" ).gameObject.AddComponent( "YAndNExchangeBtn" );
		
		newPob.transform.Find( "Message/y" ).gameObject.AddComponent( "YAndNExchangeBtn" );
		
		newPob.transform.Find( "Message/L1" ).gameObject.GetComponentInChildren<UILabel>().text = FunctionExtension.GetStringMessage(91);
		
		newPob.transform.Find( "Message/B1/L1" ).gameObject.GetComponentInChildren<UILabel>().text = FunctionExtension.GetStringMessage(92);
		
		newPob.transform.Find( "Message/y/L1" ).gameObject.GetComponentInChildren<UILabel>().text = FunctionExtension.GetStringMessage(93);
		
	}
	
	/// <summary>
	/// Works like CreateMessageBox, but uses the 23Message prefab and places the box 300 units
	/// below the anchor.
	/// </summary>
	public static GameObject CreatePumpRoleMessageBox<T>( T value , string ScriptName = null )
	{
		CheckAppPause.SHOW_EXIT_BOX_FLAG = false;
		
		GameObject message_box = Resources.Load( "MessagePrefab/23Message" ) as GameObject;	
		
		GameObject newPob = Instantiate(message_box) as GameObject ;
		
		if( value.GetType().ToString() == "System.Int32" )
		{
			newPob.transform.Find( "L1" ).gameObject.GetComponentInChildren<UILabel>().text = FunctionExtension.GetStringMessage( System.Convert.ToInt32( value ) );
        }
        else
        {
            newPob.transform.Find( "L1" ).gameObject.GetComponentInChildren<UILabel>().text = value.ToString();
        }
		
		if( ScriptName != null )
		{
			newPob.transform.Find( "B1" ).gameObject.AddComponent( ScriptName );
		}
		else
		{
			newPob.transform.Find( "B1" ).gameObject.AddComponent( "DeleteMessageBox" );
		}
		
		newPob.transform.parent = GameObject.Find( "UI Root (2D)" ).transform.Find( "Camera/Anchor" ).gameObject.transform; 
		newPob.transform.localScale = Vector3.one;
		//設定初始位置
		newPob.transform.localPosition = new Vector3( 0f , -300f , 0f );
		newPob.GetComponent<UIPanel>().depth = 100;
		
		return newPob;
	}
}
