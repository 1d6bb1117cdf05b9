/*
 * Shared settings for one show or hide tween. Init binds the target object, each subclass's
 * Execute starts the tween and stores it in TweenScript, and OnInstant does nothing by default.
 */
using UnityEngine;
using System;

[Serializable]
public abstract class TweenValueStructBase {
	public bool Enable;
	public bool FromUseCurrentValue;
	public UITweener.Method Method;
	public UITweener.Style Style;
	public float Delay;
	public float Duration = 1;
    public UITweener TweenScript;
	protected UIWidget _WScript;
    protected GameObject EffectObject;
	/// <summary>
	/// The widget is looked up on first use and then cached, so Init must have set EffectObject
	/// before this is read.
	/// </summary>
	public UIWidget WidgetScript {
		get {
			if (this._WScript == null) {
				this._WScript = this.EffectObject.GetComponent<UIWidget>();
			}
			return this._WScript;
		}
	}

    public void Init(GameObject target) {
		this.EffectObject = target;
    }

    public abstract void Execute();
    public virtual void OnInstant() { }
}
