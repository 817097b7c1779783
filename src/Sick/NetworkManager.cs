using UnityEngine;

namespace Sick {
// Marks CommonClasses' network slot; it holds nothing.
public class NetworkManager : MonoBehaviour {
}
}
