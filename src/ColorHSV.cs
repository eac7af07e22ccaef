/*
 * Holds a colour as hue in degrees, saturation, value and alpha. It converts to and from Unity's
 * Color and blends two Colors by interpolating their HSV parts. Grey and black map to hue -1 with
 * zero saturation, which ToColor turns back into grey.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class ColorHSV
{
	public float h, s, v, a;

	public ColorHSV(float h, float s, float v)
	{
		this.h = Mathf.Clamp(h, 0f, 360f);
		this.s = s;
		this.v = v;
		this.a = 1f;
	}

	public ColorHSV(float h, float s, float v, float a)
	{
		this.h = Mathf.Clamp(h, 0f, 360f);
		this.s = s;
		this.v = v;
		this.a = a;
	}

	public ColorHSV(Color color)
	{
		float r = color.r;
		float g = color.g;
		float b = color.b;
		float min = Mathf.Min(Mathf.Min(r, g), b);
		float max = Mathf.Max(Mathf.Max(r, g), b);
		float delta = max - min;
		this.a = color.a;
		this.v = max;
		if (max > 0f)
		{
			this.s = delta / max;
		}
		else
		{
			// Black stops here with s = 0 and h = -1; v is already 0.
			this.s = 0f;
			this.h = -1f;
			return;
		}
		if (min == max)
		{
			this.v = max;
			this.s = 0f;
			this.h = -1f;
			return;
		}
		// Hue comes from whichever channel is largest, in units of 60 degrees. For example, pure
		// blue (0,0,1) gives 4 + 0 = 4, and 4 × 60 = 240.
		if (color.r == max)
		{
			this.h = (color.g - color.b) / delta;
		}
		else if (color.g == max)
		{
			this.h = 2f + ((color.b - color.r) / delta);
		}
		else
		{
			this.h = 4f + ((color.r - color.g) / delta);
		}
		this.h *= 60f;
		if (this.h < 0f)
		{
			this.h += 360f;
		}
	}

	public Color ToColor()
	{
		if (this.s == 0f)
		{
			return new Color(this.v, this.v, this.v, this.a);
		}
		// Multiplying by 1/60 gives the sector. For example, h 90, s 1 and v 1 give sector 1,
		// fraction 0.5, p 0 and q 0.5, so the result is (0.5, 1, 0).
		float hueSector = this.h * 0.016666668f;
		int sector = (int) Mathf.Floor(hueSector);
		float fraction = hueSector - sector;
		float value = this.v;
		float p = value * (1f - this.s);
		float q = value * (1f - (this.s * fraction));
		float t = value * (1f - (this.s * (1f - fraction)));
		Color result = new Color(0f, 0f, 0f, this.a);
		switch (sector)
		{
			case 0:
				result.r = value;
				result.g = t;
				result.b = p;
				return result;

			case 1:
				result.r = q;
				result.g = value;
				result.b = p;
				return result;

			case 2:
				result.r = p;
				result.g = value;
				result.b = t;
				return result;

			case 3:
				result.r = p;
				result.g = q;
				result.b = value;
				return result;

			case 4:
				result.r = t;
				result.g = p;
				result.b = value;
				return result;
		}
		// Sector 5, and any sector outside 0 to 4, ends here.
		result.r = value;
		result.g = p;
		result.b = q;
		return result;
	}

	public override string ToString()
	{
		return string.Format("h: {0:0.00}, s: {1:0.00}, v: {2:0.00}, a: {3:0.00}", new object[] { this.h, this.s, this.v, this.a });
	}

	private static ColorHSV Lerp(ColorHSV color1, ColorHSV color2, float t)
	{
		// Hue is interpolated as a plain number, so red at 0 and magenta at 300 meet at 150 rather
		// than going the short way. A grey's -1 hue is clamped to 0 only after blending.
		float h = Mathf.Lerp(color1.h, color2.h, t);
		float s = Mathf.Lerp(color1.s, color2.s, t);
		float v = Mathf.Lerp(color1.v, color2.v, t);
		float a = Mathf.Lerp(color1.a, color2.a, t);
		return new ColorHSV(h, s, v, a);
	}

	public static Color Lerp(Color color1, Color color2, float t)
	{
		return ColorHSV.Lerp(new ColorHSV(color1), new ColorHSV(color2), t).ToColor();
	}
}
