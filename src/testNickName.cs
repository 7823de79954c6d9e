/*
 * On a click, sends FBLogin.myNickName as message 2,2. In Start, the ushort 1 plus 1 is promoted
 * to int, so sum prints 2.
 */
using UnityEngine;

public class testNickName : MonoBehaviour
{
    ushort i;
    int sum;
    
    void Start()
    {
        i = 1;
        sum = i + 1;
        print("測試:"+sum);
	}
    
    void Update()
    {
    }

    void OnClick()
    {
        TALRIVIASocket.Inst.Push<string>(FBLogin.myNickName);
        TALRIVIASocket.Inst.SendMsg(2, 2);
        Debug.Log("創造角色2-2"+FBLogin.myNickName);
    }
}
