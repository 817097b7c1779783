using UnityEngine;

public static class ColorUtils {

	// 0xRRGGBB to an opaque color.
	public static Color ToRGB(int rgb) {
		return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
	}
}
