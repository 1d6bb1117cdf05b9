/*
 * A plain record of one scene entry: activity and interaction ids, scene id and an optional
 * thumbnail sprite. Clear sets every field to null, and Delete does the same by calling Clear.
 */
using UnityEngine;

namespace M4Editor
{
	public class SceneData
	{
		public Sprite thumbnail;
		public string activity;
		public string interaction;
		public string sceneId;
		
		public SceneData(string activity, string interaction, string sceneId, Sprite thumbnail = null)
		{
			this.thumbnail = thumbnail;
			this.interaction = interaction;
			this.activity = activity;
			this.sceneId = sceneId;
		}

		public void Clear()
		{
			thumbnail = null;
			activity = null;
			interaction = null;
			sceneId = null;
		}

		public void Delete()
		{
			Clear();
		}
	}
}
