// Stands in for the Unity engine: Quaternion, kept as Euler angles (rotation is never applied to points).
namespace UnityEngine
{
	public struct Quaternion
	{
		Vector3 _euler;

		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }
		public static Quaternion Euler(Vector3 euler) {
			return new Quaternion { _euler = new Vector3(_wrap(euler.x), _wrap(euler.y), _wrap(euler.z)) };
		}

		// Each angle in [0, 360).
		public Vector3 eulerAngles { get { return _euler; } }

		public static bool operator ==(Quaternion a, Quaternion b) { return a._euler == b._euler; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		static float _wrap(float angle) {
			angle %= 360f;
			return angle < 0f ? angle + 360f : angle;
		}

		public override string ToString() { return "Euler" + _euler; }
	}
}
