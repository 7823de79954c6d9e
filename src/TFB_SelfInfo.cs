/*
 * Value struct of one profile, where every field is a string, even Birthday, Gender and Verified,
 * except the Avatar texture.
 */
using UnityEngine;

public struct TFB_SelfInfo {
	public string ID;
	public string Name;
	public string FirstName;
	public string LastName;
	public string Link;
	public string Birthday;
	public string Gender;
	public string Email;
	public string Timezone;
	public string Locale;
	public string Verified;
	public string UpdatedTime;
	public Texture2D Avatar;
}
