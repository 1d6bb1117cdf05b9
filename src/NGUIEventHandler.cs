/*
 * Keeps one lazily created, shared registry of GroupToggleBtnBase buttons, keyed by Group, and
 * makes each group radio-style: turning one button on turns the others in its group off. The
 * by-name triggers run their search later through ExeMethod.DelayActionRealTimeNextFrame, not at
 * once.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUIEventHandler {
	private static NGUIEventHandler gInstance;
	public static NGUIEventHandler ins {
		get {
			if (gInstance == null) {
				gInstance = new NGUIEventHandler();
			}
			return gInstance;
		}
	}
	private Dictionary<int, List<GroupToggleBtnBase>> ToggleBtns = new Dictionary<int, List<GroupToggleBtnBase>>();
	
	public void RegisterToggleBtn(GroupToggleBtnBase target) {
		// Group is read again when unregistering, so a button whose Group changes while registered
		// is looked up in the wrong list and stays in the old one.
		int tempGroup = target.Group;
		if (!ToggleBtns.ContainsKey(tempGroup)) {
			ToggleBtns.Add(tempGroup, new List<GroupToggleBtnBase>());
		}
		ToggleBtns[tempGroup].Add(target);
	}
	public void UnregisterToggleBtn(GroupToggleBtnBase target) {
		int tempGroup = target.Group;
		if (ToggleBtns.ContainsKey(tempGroup)) {
			if (ToggleBtns[tempGroup].Contains(target)) {
				ToggleBtns[tempGroup].Remove(target);
			}
		}
	}
	public void DisableAllToggleBtns(int groupIndex) {
		if (ToggleBtns.ContainsKey(groupIndex)) {
			for (int i = 0, iMax = ToggleBtns[groupIndex].Count; i < iMax; i++) {
				ToggleBtns[groupIndex][i].IsToggled = false;
			}
		}
	}
	
	public void TriggerTargetToggleBtn(GroupToggleBtnBase target) {
		int tempGroup = target.Group;
		if (ToggleBtns.ContainsKey(tempGroup)) {
			for (int i = 0, iMax = ToggleBtns[tempGroup].Count; i < iMax; i++) {
				if (ToggleBtns[tempGroup][i] != target) {
					ToggleBtns[tempGroup][i].IsToggled = false;
				}
			}
		}
		// The target is switched on even if it was never registered.
		target.IsToggled = true;
	}
	
	public void TriggerTargetToggleBtn(string btnName) {
		ExeMethod.DelayActionRealTimeNextFrame(() => {
			bool isBreak = false;
			// Dictionary order is not defined. Each visited group has every button set on only if
			// its GameObject name matches, and the scan stops after the first group that holds a
			// match, leaving later groups untouched.
			foreach (var item in ToggleBtns) {
				if (ToggleBtns.ContainsKey(item.Key)) {
					for (int i = 0, iMax = ToggleBtns[item.Key].Count; i < iMax; i++) {
						if (ToggleBtns[item.Key][i].gameObject.name == btnName) {
							isBreak = true;
							ToggleBtns[item.Key][i].IsToggled = true;
						} else {
							ToggleBtns[item.Key][i].IsToggled = false;
						}
					}
				}
				if (isBreak) {
					return;
				}
			}
		});
	}
	public void TriggerTargetToggleBtn(string btnName, int groupIndex) {
		Debug.Log(Method.GetLogValueFormat("btnName", btnName, "groupIndex", groupIndex));
		ExeMethod.DelayActionRealTimeNextFrame(() => {
			if (ToggleBtns.ContainsKey(groupIndex)) {
				for (int i = 0, iMax = ToggleBtns[groupIndex].Count; i < iMax; i++) {
					ToggleBtns[groupIndex][i].IsToggled = (ToggleBtns[groupIndex][i].gameObject.name == btnName);
				}
			}
		});
	}
}
