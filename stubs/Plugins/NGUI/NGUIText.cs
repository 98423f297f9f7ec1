// Replacement for the NGUI UI library's NGUIText, written from the game's callers: a simple text measure
// (each character is half the font size wide, each line one font size high).
using System;
using UnityEngine;

public static class NGUIText
{
	/// <summary>Settings of the label last loaded by UILabel.UpdateNGUIText.</summary>
	public static int fontSize = 16;

	/// <summary>Printed size without wrapping: longest line × fontSize × 0.5 wide, lines × fontSize high.</summary>
	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string line in lines) longest = Math.Max(longest, line.Length);
		return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize);
	}

	/// <summary>Number of lines once the text is wrapped at the given width.</summary>
	internal static int CountWrappedLines(string text, int width)
	{
		int perLine = Math.Max(1, (int)(width / Math.Max(1f, fontSize * 0.5f)));
		int count = 0;
		foreach (string line in (text ?? "").Split('\n')) count += Math.Max(1, (line.Length + perLine - 1) / perLine);
		return count;
	}
}
