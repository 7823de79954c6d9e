/*
 * Value type holding one string, assigned to Code by the constructor.
 */
using UnityEngine;

public struct TBuyCode {
	public string Code;
	public TBuyCode(string iCode) 
	{  
		Code = iCode;  
	}
}
