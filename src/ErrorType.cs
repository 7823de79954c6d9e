/*
 * Error kinds passed to an ErrorEvent (RMS): NoBundleName when no path or bundle is known for a name.
 */
public static class ErrorType
{
	public const int NoBundleName = 1;
}
