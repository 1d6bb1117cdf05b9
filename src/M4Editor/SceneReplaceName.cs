/*
 * Renames a scene id in the edited M4 data. IsNameRepeat reports whether any scene already uses a
 * non-empty id equal to the name. ReplaceName renames matching scenes. It then visits every event
 * in each scene's frame, modules and elements and retargets on_change_scene conditions and
 * change_scene commands that point at the old id.
 */
using UnityEngine;

namespace M4Editor
{
	public class SceneReplaceName
	{
		public static bool IsNameRepeat(string name)
		{
			var scenes = DataManager.ins.EditM4.scenes;
			if (scenes != null)
				foreach (var item in scenes)
				{
					if(!string.IsNullOrEmpty(item.scene_id) && item.scene_id == name)
						return true;
				}
			return false;
		}

		public static void ReplaceName(string oldName, string newName)
		{
			// Equal names would change nothing, so the walk is skipped.
			if(oldName == newName)
				return;

			var scenes = DataManager.ins.EditM4.scenes;
			foreach (var item in scenes)
			{
				// 替換中心節點的 scene name
				if(item.scene_id == oldName)
					item.scene_id = newName;

				// 替換中心 scene 的 Event
				if(item.frame != null && item.frame.events != null)
					foreach (var item2 in item.frame.events)
						ReplaceName(item2, oldName, newName);

				// 替換節點的 Event
				if(item.modules != null)
					foreach (var item2 in item.modules)
						if(item2.events != null)
							foreach (var item3 in item2.events)
								ReplaceName(item3, oldName, newName);

				// 替換元件的 Event
				if(item.elements != null)
					foreach (var item2 in item.elements)
						if(item2.events != null)
							foreach (var item3 in item2.events)
								ReplaceName(item3, oldName, newName);
			}
		}

		private static void ReplaceName(M4EventData m4Event, string oldName, string newName)
		{
			if(m4Event == null)
				return;

			if(oldName == newName)
				return;

			// 替換 條件
			if(m4Event.conditions != null)
				foreach (var item in m4Event.conditions)
				{
					// Only the first value holds the target scene id, so these entries need at
					// least one value.
					if(item.condition == M4ConditionType.on_change_scene && item.values[0] == oldName)
						item.values[0] = newName;
				}

			// 替換 動作
			if(m4Event.commands != null)
				foreach (var item in m4Event.commands)
				{
					if(item.cmd == M4CmdType.change_scene && item.values[0] == oldName)
						item.values[0] = newName;
				}
		}
	}
}
