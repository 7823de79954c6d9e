/*
 * Byte-backed text encoding tag, with ASCII as 0x00 and UTF8 as 0x01.
 */
using UnityEngine;

public enum EExtLanguage : byte {
	ASCII=0x00,
	UTF8=0x01
}
