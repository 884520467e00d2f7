using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class represents a single character within a bitmap font.
/// </summary>

[System.Serializable]
public class BMGlyph
{
	public int index;	// Unicode value of this character
	public int x, y, width, height;	// Bounds of this character in the texture
	public int offsetX, offsetY;	// Where the top-left corner of the character begins when rendering
	public int advance;	// How much horizontal space this character takes up (including padding)
	public int channel;	// Bitmap font channel
	public List<int> kerning = null;	// Kerning information, if any

	/// <summary>
	/// How much spacing there is between this character and the next.
	/// </summary>

	public int GetKerning (int previousChar)
	{
		if (kerning != null && previousChar != 0)
		{
			for (int i = 0, imax = kerning.Count; i < imax; i += 2)
			{
				if (kerning[i] == previousChar)
					return kerning[i + 1];
			}
		}
		return 0;
	}

	/// <summary>
	/// Used for setting kerning information from outside the library.
	/// </summary>

	public void SetKerning (int previousChar, int amount)
	{
		if (kerning == null) kerning = new List<int>();

		for (int i = 0; i < kerning.Count; i += 2)
		{
			if (kerning[i] == previousChar)
			{
				kerning[i + 1] = amount;
				return;
			}
		}

		kerning.Add(previousChar);
		kerning.Add(amount);
	}

	/// <summary>
	/// Trims the glyph's bounds to the given rectangle, adjusting the offsets accordingly.
	/// </summary>

	public void Trim (int xMin, int yMin, int xMax, int yMax)
	{
		int x1 = x + width;
		int y1 = y + height;

		if (x < xMin)
		{
			int offset = xMin - x;
			x += offset;
			width -= offset;
			offsetX += offset;
		}

		if (y < yMin)
		{
			int offset = yMin - y;
			y += offset;
			height -= offset;
			offsetY += offset;
		}

		if (x1 > xMax) width -= x1 - xMax;
		if (y1 > yMax) height -= y1 - yMax;
	}
}
