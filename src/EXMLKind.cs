/*
 * Byte-backed enum with values Temporary 0, Persistent 1 and Resource 2.
 */
using UnityEngine;

public enum EXMLKind : byte {
	Temporary = 0 ,
	Persistent = 1 ,
	Resource = 2
}
