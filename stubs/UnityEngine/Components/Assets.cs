// Stands in for the Unity engine: assets (no art, sound or font data ships; Resources names them).
namespace UnityEngine
{
	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class Font : Object { }

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text) { this.text = text; }
	}
}
