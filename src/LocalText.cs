/// <summary>
/// The text shown for a key. Keys are the English text itself, so English needs no table.
/// </summary>
public static class LocalText
{
	public static string Get(string key)
	{
		return key;
	}
}
