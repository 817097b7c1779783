/*
 * Deactivates its GameObject in Awake when any set flag matches: running on iOS, running on
 * Android, or the device lacking vibration.
 */
using UnityEngine;

namespace Sick {
public class UIHider : MonoBehaviour {

    public bool hideIOS;
    public bool hideAndroid;
    public bool hideNotVibration;

	void Awake () {
        if (hideIOS && GameUtil.isIOS()) { gameObject.SetActive(false); }
        if (hideAndroid && GameUtil.isAndroid()) { gameObject.SetActive(false); }
        if (hideNotVibration && !VibrationWrapper.canVibration()) { gameObject.SetActive(false); }
	}
}

} // namespace Sick
