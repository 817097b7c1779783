// Stands in for the SocialConnector share plug-in: the OS share sheet is logged.
using UnityEngine;

namespace SocialConnector
{
	public static class SocialConnector
	{
		public static void Share(string text, string url, string textureUrl)
		{
			Debug.Log("Share: " + text + " | url: " + url + " | image: " + textureUrl);
		}
	}
}
