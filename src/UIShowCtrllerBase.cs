/*
 * Base for components that show and hide EffectTarget with tweens. Subclasses implement SetActive,
 * and OnEnable or OnDisable call it automatically when the matching flag is set.
 */
using UnityEngine;
using System.Collections;

public class UIShowCtrllerBase : MonoBehaviour {

	public bool AutoExeOnEnable = false;
	public bool AutoExeOnDisable = false;
	public float AutoStopDuration = 0;
	public GameObject EffectTarget;
	public string[] RemoveComponentNamesOnCopyObj;

	protected GameObject CopyObj;
	protected bool Excuting = false;
	protected string EKey;
	protected UIWidget _WScript;

	public bool ActiveSelf { get{ return EffectTarget.activeSelf; } }
	protected string ExeKey { 
		get { 
			if (string.IsNullOrEmpty(this.EKey)) {
				// The key is the instance ID as text, built once and then cached.
				this.EKey = this.GetInstanceID().ToString();
			}
			return this.EKey;
		}
	}
	public UIWidget WidgetScript {
		get {
			if (this._WScript == null) {
				this._WScript = this.EffectTarget.GetComponent<UIWidget>();
			}
			return this._WScript;
		}
	}

	public virtual void SetActive(bool tf, bool instant = false) { }

	protected virtual void GetCopyStatusToTarget() { }

	/// <summary>
	/// Waits AutoStopDuration seconds and destroys the tweener if it still exists; with a zero or
	/// negative duration, or no tweener, it ends at once.
	/// </summary>
	protected virtual IEnumerator AutoRemoveComponent(TweenValueStructBase script) {
		if (this.AutoStopDuration > 0 && script.TweenScript != null) {
			yield return new WaitForSeconds(this.AutoStopDuration);
			if (script.TweenScript != null) {
				DestroyImmediate(script.TweenScript);
			}
		}
	}

	protected virtual void OnEnable() {
		if (this.AutoExeOnEnable) {
			this.SetActive(true);
		}
	}

	protected virtual void OnDisable() {
		// While Method.IsApplicationQuit is set, disabling does not trigger a hide.
		if (Method.IsApplicationQuit) {
			return;
		}
		if (this.AutoExeOnDisable) {
			this.SetActive(false);
		}
	}
}
