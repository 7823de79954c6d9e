/*
 * On a click, pushes a byte 1, a ushort 1 and isTrue, which keeps its default false, and sends
 * them as message 2,10.
 */
using UnityEngine;

public class testClientWriteData : MonoBehaviour {

    private bool isTrue;
    
    void Start()
    {
    }
    
    void Update()
    {
    }

    void OnClick()
    {
        TALRIVIASocket.Inst.Push<byte>(1);
        TALRIVIASocket.Inst.Push<ushort>(1);
        TALRIVIASocket.Inst.Push<bool>(isTrue);
        TALRIVIASocket.Inst.SendMsg(2, 10);
    }
}
