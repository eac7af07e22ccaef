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

	/// <summary>
	/// The multiple of 'multiple' nearest to the value, e.g. 13 gives 15 and 52 gives 50 for 5.
	/// </summary>
	public static T ClosestMultiple<T>(T value, T multiple)
	{
		double step = System.Convert.ToDouble(multiple);
		return (T)System.Convert.ChangeType(System.Math.Round(System.Convert.ToDouble(value) / step, System.MidpointRounding.AwayFromZero) * step, typeof(T));
	}
}
