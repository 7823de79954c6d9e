/*
 * Load kind enum, with None as the zero default, followed by Res and Ast.
 */
using UnityEngine;

public enum LoadType
{
	None = 0 ,
	Res,
	Ast
}
