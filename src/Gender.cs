/// <summary>
/// Gender codes, with UNKNOW as the zero default, then MALE 1 and FEMALE 2.
/// </summary>
public enum Gender {
	UNKNOW = 0,
	MALE = 1,
	FEMALE = 2,
}
