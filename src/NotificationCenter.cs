/*
 * Maps each notification name to the observers registered for it, and delivers a posted
 * notification by calling OnNotify on each of them. DefaultCenter reuses an instance found in the
 * scene or creates one on first access. AddObserver ignores duplicate registrations, and
 * RemoveObserver drops a name once its list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 观察者模式 观察者
/// </summary>
public class NotificationCenter : MonoBehaviour
{  
	/// <summary>
	/// Each list holds an observer at most once, because AddObserver checks Contains before adding.
	/// </summary>
	Dictionary<string, List<INotification>> m_notifications = new Dictionary<string, List<INotification>>();
	
	static NotificationCenter s_defaultCenter = null;
	
	public static NotificationCenter DefaultCenter
	{
		get 
		{ 
			if(s_defaultCenter == null)
			{
				s_defaultCenter = FindObjectOfType(typeof(NotificationCenter)) as NotificationCenter;
				
				if(s_defaultCenter == null)
				{
					GameObject go = new GameObject("Defalut Notification Center");
					s_defaultCenter = go.AddComponent<NotificationCenter>() ;					
				}  
			}	
			return s_defaultCenter;
		}
	}
	
	
	 
	public void AddObserver(INotification ob, string name) 
	{ 
		if(string.IsNullOrEmpty(name)) 
		{ 
			Debuger.Log("Null name specified for notification in AddObserver"); return; 
		} 
		
		// The first observer registered for a name creates that name's list.
		if(!m_notifications.ContainsKey(name)) 
		{ 
			m_notifications[name] = new List<INotification>(); 
		} 
		
		List<INotification> obList = m_notifications[name]; 
		if(!obList.Contains(ob)) 
		{ 
			obList.Add(ob); 
		} 
	}
	 
	public void RemoveObserver(INotification ob, string name) 
	{ 
		if(!m_notifications.ContainsKey(name)) 
		{ 
			return; 
		} 
		
		List<INotification> obList = m_notifications[name]; 
		if(obList == null)
		{
			return;
		}
		
		if(obList.Contains(ob)) 
		{ 
			obList.Remove(ob); 
		} 
		
		// An emptied list is removed, so later posts for that name return at the ContainsKey
		// check.
		if(obList.Count == 0) m_notifications.Remove(name); 
		
	}
	
	//触发消息
	public void PostNotification(Notification notify) 
	{ 
		if(string.IsNullOrEmpty(notify.m_name)) 
		{ 
			Debuger.Log("Null name sent to PostNotification."); 
			return; 
		} 
		
		if(!m_notifications.ContainsKey(notify.m_name)) 
		{ 
			return; 
		} 
		
		List<INotification> observerList = m_notifications[notify.m_name]; 
		
		if(observerList == null)
		{
			return;
		}
		
		// List.Remove takes out only the first null entry; the name is then dropped if nothing
		// remains.
		observerList.Remove(null); 
		
		if(observerList.Count == 0) 
		{ 
			m_notifications.Remove(notify.m_name); 
			return; 
		} 
		
		// Observers are called from a copy, so one that adds or removes observers inside OnNotify
		// does not disturb this loop.
		INotification[] sentList = observerList.ToArray(); 
		foreach(INotification obs in sentList) 
		{ 
			obs.OnNotify(notify); 
		} 
	} 

 
	public void PostNotification(object sender, string name) 
	{ 
		PostNotification(new Notification(sender, name)); 
	}

	 
	public void PostNotification(object sender, string name, object data) 
	{ 
		PostNotification(new Notification(sender, name) { m_data = data }); 
	}
}
