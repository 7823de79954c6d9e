/*
 * Value holding a notification's sender, name and optional string payload; the two-argument
 * constructor leaves the payload null.
 */
using UnityEngine;

public struct Notification  
{ 
	public object m_sender; 
	public string m_name; 
	public object m_data;   
	public Notification(object sender, string name) 
	{ 
		m_sender = sender; 
		m_name = name; 
		m_data = null; 
	} 
	public Notification(object sender, string name, string data) 
	{ 
		m_sender = sender; 
		m_name = name; 
		m_data = data; 
	}  
}
