/*
 * Button handler that posts the SendPower event when clicked.
 */
using UnityEngine;

public class afterRankgetPower : MonoBehaviour 
{
  void OnClick(){ NotificationsManager.Instance.PostNotification(this,"SendPower");}
}
