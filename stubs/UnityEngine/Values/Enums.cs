// Stands in for the Unity engine: the enums the scripts use.
namespace UnityEngine
{
	public enum KeyCode { None, Escape }

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage {
		Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish,
		ChineseSimplified, ChineseTraditional
	}

	public enum ParticleSystemEmissionType { Time, Distance }
}
