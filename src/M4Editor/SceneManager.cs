/*
 * Holds the names of the currently open activity and interaction statically; OpenScene sets both
 * together.
 */
using UnityEngine;

namespace M4Editor
{
	public static class SceneManager
	{
		public static string CurrentEvent	{ get; private set; }
		public static string CurrentInteraction	{ get; private set; }

		public static void OpenScene(string Activity, string Interaction)
		{
			CurrentEvent = Activity;
			CurrentInteraction = Interaction;
		}

		public static void SaveScene()
		{
		}
	}
}
