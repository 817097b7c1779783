/*
 * Empty MonoBehaviour component in the Sick namespace; it declares no members.
 */
using UnityEngine;

namespace Sick {
public class PushNotificationManager : MonoBehaviour {

}

} // Sick
