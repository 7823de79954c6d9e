/*
 * Reads the number that the cash server answers. An answer that is no number gives -1, which no
 * caller takes for a success.
 */
public static class Extension
{
	public static int ToInt(string str)
	{
		int value;
		if (int.TryParse(str.Trim(), out value))
		{
			return value;
		}
		return -1;
	}
}
