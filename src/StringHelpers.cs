using UnityEngine;
using System.Text.RegularExpressions;	// for parsing camelCase into words

public static class StringHelpers
{
	public static string CamelCaseToWords(string camelCase)
	{
		// "maxSpeed" becomes "max Speed" and then "Max Speed". camelCase must be non-empty because
		// str[0] is read.
		string str = Regex.Replace(camelCase, "(\\B[A-Z])", " $1");	// space nonwordboundary uppercase (will capitalize first word, so not match)
		return string.Format ("{0}{1}", str[0].ToString().ToUpper(), str.Substring(1));	// uppercase the first letter
	}


	public static string FloatToTimeString(float time)
	{
		// Hours are dropped: 3725 s shows as "2:05.00".
		int minutes = ((int)(time % 3600f)/60);
		float seconds = (time % 60f);
		return string.Format ("{0}:{1:00.00}", minutes, seconds);
	}

	public static string MetersToFeetInches(float meters)
	{
		// 2 m is 78.74 in, which is 6 ft and 6.74 in, shown as "6' 7\"". The factor 0.083333336 is
		// 1/12.
		float inches = (meters * 39.37008f);
		int feet = (int)(inches*0.083333336f);
		inches -= (feet * 12);

		return string.Format ("{0}' {1:0}\"", feet, inches);
	}

	public static string Wrap (string inString, int atColumn)
	{
		string outString = string.Empty;
		// Only lines longer than atColumn are wrapped. Every output line ends with "\n", including
		// the last.
		string[] lines = inString.Split(new [] {"\n"[0]});	// Split lines
		foreach (string s in lines) {
			if (s.Length > atColumn) {
				string[] words = s.Split(new [] {" "[0]});	// Split words
				string unwrappedLine = string.Empty;
				string wrappedLine = string.Empty;	// start fresh
				for (int i=0; i<words.Length; ++i) {
					// Greedy fill. Each word adds a trailing space, and the strict < keeps the
					// length below atColumn.
					if (wrappedLine.Length+words[i].Length < atColumn) {				// can add word to the line
						wrappedLine = wrappedLine + words[i] + " ";
					} else {														// start a new line
						unwrappedLine = unwrappedLine + wrappedLine + "\n";
						wrappedLine = words[i] + " ";
					}
					if (i == words.Length-1) {										// is the last word
						unwrappedLine = unwrappedLine + wrappedLine + "\n";
					}
				}
				outString += unwrappedLine;
			} else {
				outString = outString + s + "\n";
			}
		}

		// return the wrapped string
		return outString;
	}
}
