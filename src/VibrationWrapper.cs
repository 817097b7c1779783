/*
 * Routes haptic feedback through the NiceVibrations manager. Typed haptics play only when the
 * device can vibrate and the VIBRATION_ON setting is true.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;

public static class VibrationWrapper {

    public static bool canVibration()
    {
        // Android counts as capable even when the haptics check reports no support.
        if (MMVibrationManager.HapticsSupported()) return true;
        if (GameUtil.isAndroid()) return true;

        return false;
    }

    static void _playHaptic(HapticTypes type)
    {
        if (canVibration() == false) return;
        if (SaveWrapper.getBool(KeyDefine.VIBRATION_ON) == false) return;

        MMVibrationManager.Haptic(type);
    }

    public static void vibrate()
    {
        // Calls the plain vibration directly, without the capability and setting checks that
        // _playHaptic applies.
        MMVibrationManager.Vibrate();
    }

    public static void impact(int level = 1)
    {
        // Level 3 is heavy, 2 is medium, and any other level, including 0 or negatives, is light.
        switch (level) {
            case 3:
                _playHaptic(HapticTypes.HeavyImpact);
                break;
            case 2:
                _playHaptic(HapticTypes.MediumImpact);
                break;
            default:
                _playHaptic(HapticTypes.LightImpact);
                break;
        }
    }

    public static void selection()
    {
        _playHaptic(HapticTypes.Selection);
    }

    public static void success()
    {
        _playHaptic(HapticTypes.Success);
    }

    public static void warning()
    {
        _playHaptic(HapticTypes.Warning);
    }

    public static void failure()
    {
        _playHaptic(HapticTypes.Failure);
    }
}
