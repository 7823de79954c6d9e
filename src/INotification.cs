/*
 * Contract for receivers that handle a Notification passed to OnNotify.
 */
using UnityEngine;

public interface INotification {
	void OnNotify(Notification notify);
}
