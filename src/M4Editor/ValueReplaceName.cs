/*
 * Renames a global value across the edited M4 data. IsNameRepeat checks the global_values table
 * for an exact name match. ReplaceName renames the table entry, then walks every event in each
 * scene's frame, modules and elements, as well as element texts that refer to a value. The private
 * overload rewrites each condition and command kind that names a global value. Kinds not listed in
 * its switches are left untouched.
 */
using UnityEngine;

namespace M4Editor
{
	public class ValueReplaceName
	{
		public static bool IsNameRepeat(string name)
		{
			var globalValues = DataManager.ins.EditM4.global_values;
			foreach (var item in globalValues)
				if(item.value_name == name)
					return true;
			return false;
		}

		public static void ReplaceName(string oldName, string newName)
		{
			if(oldName == newName)
				return;

			// 替換 全域變數表 name
			var globalValues = DataManager.ins.EditM4.global_values;
			// Every entry with the old name is renamed, not only the first.
			foreach (var item in globalValues)
				if(item.value_name == oldName)
					item.value_name = newName;
			
			var scenes = DataManager.ins.EditM4.scenes;
			foreach (var item in scenes)
			{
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
					{
						if(item2.events != null)
							foreach (var item3 in item2.events)
								ReplaceName(item3, oldName, newName);
						
						// Only texts whose reference kind is value hold a variable name; literal
						// text that equals the old name is left alone.
						if(item2.text != null && item2.text.reference == M4TextReference.value && item2.text.text == oldName)
							item2.text.text = newName;
					}
			}
		}

		/// <summary>
		/// Expects a non-null event; its conditions and commands may each be null.
		/// </summary>
		private static void ReplaceName(M4EventData m4Event, string oldName, string newName)
		{
			// 替換 條件
			if(m4Event.conditions != null)
			foreach (var item in m4Event.conditions)
			{
				switch (item.condition)
				{
					// Timer-part conditions and value comparisons both keep the variable name in
					// target, so both groups rename it the same way.
					case M4ConditionType.timepart1:
					case M4ConditionType.timepart2:
					case M4ConditionType.timepart3:
					case M4ConditionType.timepart4:
						if(item.target == oldName)
							item.target = newName;
						break;
					case M4ConditionType.value_more_than:
					case M4ConditionType.value_less_than:
					case M4ConditionType.value_equal:
					case M4ConditionType.value_not_equal:
					case M4ConditionType.value_is_ratio:
					case M4ConditionType.value_is_not_ratio:
					case M4ConditionType.string_value_equal:
					case M4ConditionType.string_value_not_equal:
					case M4ConditionType.time_value_more_than:
					case M4ConditionType.time_value_less_than:
					case M4ConditionType.time_value_equal:
					case M4ConditionType.time_value_not_equal:
					case M4ConditionType.time_value_equal_now:
					case M4ConditionType.time_value_not_equal_now:
					case M4ConditionType.time_value_more_than_now:
					case M4ConditionType.time_value_less_than_now:
					case M4ConditionType.global_values_comparator:
					case M4ConditionType.global_values_compare:
					case M4ConditionType.time_global_values_compare_comparator:
					case M4ConditionType.time_global_values_compare_time:
					case M4ConditionType.time_global_values_contrast:
					case M4ConditionType.time_global_values_contrast_time:
					case M4ConditionType.time_global_values_finish_status:
					case M4ConditionType.time_global_values_pausing_status:
					case M4ConditionType.time_global_values_finish_remind_time:
					case M4ConditionType.time_global_values_finish_remind_stop_time:
						if(item.target == oldName)
							item.target = newName;
						break;
				}
			}

			// 替換 動作
			if(m4Event.commands != null)
			foreach (var item in m4Event.commands)
			{
				switch (item.cmd)
				{
					case M4CmdType.set_global_value:
					case M4CmdType.add_global_value:
					case M4CmdType.set_string_global_value:
					case M4CmdType.set_time_global_value:
					case M4CmdType.add_time_global_value:
					case M4CmdType.subtract_time_global_value:
					case M4CmdType.start_time_global_value:
					case M4CmdType.pause_time_global_value:
						// These commands can name several variables; each matching entry is
						// renamed, so with old name score and new name total, [a, score] becomes
						// [a, total].
						if(item.targets != null)
							for (int i = 0; i < item.targets.Count; i++)
							{
								if(item.targets[i] == oldName)
									item.targets[i] = newName;
							}
						break;
					case M4CmdType.open_web_side:
						// Here the name sits in values[1] inside brackets: [score] becomes
						// [total]. A name without brackets, or one embedded in longer text, is not
						// matched.
						if(item.values[1] == "[" + oldName + "]")
							item.values[1] = "[" + newName + "]";
						break;
					case M4CmdType.request_server_exe_m4_events:
						// From index 3, every second value is checked for a bracketed name; with 8
						// values that means indices 3, 5 and 7.
						for (int i = 3; i < item.values.Count; i+=2)
						{
							if(item.values[i] == "[" + oldName + "]")
								item.values[i] = "[" + newName + "]";
						}
						break;
				}
			}
		}
	}
}
