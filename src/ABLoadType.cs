/*
 * Load states New, Loading and Ok, numbered 0, 1 and 2 in order.
 */
using UnityEngine;
public enum ABLoadType
{
	New = 0,
	Loading,
	Ok,
}
