/*
 * Keeps, for each notification name, the components that listen for it. PostNotification sends the
 * name as a message to every listener that still exists, so a method of that name runs on it (an
 * IEnumerator one is started as a coroutine); destroyed listeners are dropped.
 */
using UnityEngine;
using System.Collections.Generic;

public class NotificationsManager
{
	public static readonly NotificationsManager Instance = new NotificationsManager();

	private Dictionary<string, List<Component>> mListeners = new Dictionary<string, List<Component>>();

	public void AddListener(Component sender, string name)
	{
		if (!mListeners.ContainsKey(name))
		{
			mListeners[name] = new List<Component>();
		}
		if (!mListeners[name].Contains(sender))
		{
			mListeners[name].Add(sender);
		}
	}

	public void PostNotification(Component sender, string name)
	{
		if (!mListeners.ContainsKey(name))
		{
			return;
		}
		List<Component> listeners = mListeners[name];
		listeners.RemoveAll(delegate(Component c) { return c == null; });
		foreach (Component listener in listeners.ToArray())
		{
			listener.SendMessage(name);
		}
	}
}
