// Stands in for the Nice Vibrations plug-in (MoreMountains.NiceVibrations): haptics are logged.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
	public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact }

	public static class MMVibrationManager
	{
		public static bool HapticsSupported() { return true; }
		public static void Haptic(HapticTypes type) { Debug.Log("Haptic: " + type); }
		public static void Vibrate() { Debug.Log("Haptic: vibrate"); }
	}
}
