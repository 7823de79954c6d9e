/*
 * Named only by SetFontTexSize's using alias.
 */
public static class DataBaseHelper
{
}
