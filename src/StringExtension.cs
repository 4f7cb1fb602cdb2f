/*
 * String and char helpers for parsing HTML-style colors and testing for hiragana.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public static class StringExtension
{
	public static Color ToColor (this string self)
	{
		Color end_color = Color.white;
		// The text is uppercased before parsing; unparseable text such as "xyz" yields white.
		if (ColorUtility.TryParseHtmlString(self.ToUpper(), out end_color)) {
			return end_color;
		}
		return Color.white;
	}

	public static bool IsMatchHiragana(this string self)
	{
		return Regex.IsMatch(self, @"^\p{IsHiragana}+$");
	}
	
	public static bool IsHiragana(this char self)
	{
		// ひらがなです
		return (0x3041 <= self && self <= 0x309F) ||
			(self == 0x30FC || self == 0x30A0); // ー, ゠
	}
	
	public static bool IsHiragana(this string self)
	{
		// Null or empty gives false; otherwise every char must pass the char test.
		if (string.IsNullOrEmpty(self))
		{
			return false;
		}
		for (int i = 0; i < self.Length; i++)
		{
			if (!self[i].IsHiragana()) { return false; }
		}
		return true;
	}

	public static bool IsRangeHiragana(this string self, char min, char max)
	{
		if (string.IsNullOrEmpty(self))
		{
			return false;
		}
		// An inclusive range test comparing the string's ToHexInt against those of min and max.
		var value = self.ToHexInt();
		var minv = min.ToHexInt ();
		var maxv = max.ToHexInt ();
		return (value >= minv && value <= maxv);
	}
}
