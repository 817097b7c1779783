// Stands in for the Unity engine: SpriteRenderer and Canvas (nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class Canvas : Behaviour
	{
		public string sortingLayerName = "Default";
	}
}
