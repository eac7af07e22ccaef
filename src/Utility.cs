/// <summary>
/// Small helpers shared by the pages.
/// </summary>
public static class Utility
{
	/// <summary>
	/// The name cut to at most maxChars characters; a missing name gives an empty one.
	/// </summary>
	public static string GetTrimmedName(string name, int maxChars)
	{
		if (string.IsNullOrEmpty(name))
		{
			return string.Empty;
		}
		return name.Length > maxChars ? name.Substring(0, maxChars) : name;
	}
}
