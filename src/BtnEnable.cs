using UnityEngine;

public class BtnEnable : MonoBehaviour {

	// Use this for initialization
	void Start () {
    }
}
