/*
 * Line files under the data folder, through FunctionExtension's text-file helpers (every caller
 * passes Application.persistentDataPath as dir, the folder those helpers use). LoadFile returns
 * the file's lines, or null when there is no such file; CreateFile appends one line.
 */
using System.Collections;

public class readWrite
{
	public static readonly readWrite Instance = new readWrite();

	public ArrayList LoadFile(string dir, string name)
	{
		if (!FunctionExtension.CheckFile(name))
		{
			return null;
		}
		return FunctionExtension.LoadTxtFile(name);
	}

	public void CreateFile<T>(string dir, string name, T value)
	{
		FunctionExtension.CreateTxtFile(value.ToString(), name);
	}

	public void deleteFile(string dir, string name)
	{
		FunctionExtension.DeleteTxtFile(name);
	}
}
