using UnityEngine;

/// <summary>
/// The game's colors: dialog buttons and camera backgrounds.
/// </summary>
public static class Pallete {

	public static readonly Color WHITE = ColorUtils.ToRGB(0xFFFFFF);
	public static readonly Color RED = ColorUtils.ToRGB(0xE5534B);
	public static readonly Color BLUE = ColorUtils.ToRGB(0x3D8FE0);
	public static readonly Color GRAY = ColorUtils.ToRGB(0x4A4A4A);
	public static readonly Color LIGHTGRAY = ColorUtils.ToRGB(0xEEEEEE);
}
