using System.Text;

/// <summary>
/// String helpers.
/// </summary>
public static class StringExtensions
{
	/// <summary>
	/// Turns the escapes typed into a text ("\n", "\t", "\\") into the characters they stand for;
	/// a backslash before any other character stands for that character.
	/// </summary>
	public static string InterpretEscapeStrings(this string s)
	{
		StringBuilder result = new StringBuilder(s.Length);
		for (int i = 0; i < s.Length; i++)
		{
			char c = s[i];
			if (c == '\\' && i + 1 < s.Length)
			{
				c = s[++i];
				c = c == 'n' ? '\n' : (c == 't' ? '\t' : c);
			}

			result.Append(c);
		}

		return result.ToString();
	}
}
