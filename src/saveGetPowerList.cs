/*
 * Clicking posts the "readBoolValueFromLocal" notification, with this component as sender.
 */
using UnityEngine;

public class saveGetPowerList : MonoBehaviour {

	void OnClick() {
		NotificationsManager.Instance.PostNotification(this, "readBoolValueFromLocal");
	}
}
