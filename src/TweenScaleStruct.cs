/*
 * Scale tween settings; Execute starts a scale change on the target through NGUIMethod and keeps
 * the returned tweener in TweenScript.
 */
using UnityEngine;

/// <summary>
/// For Tween Scale
/// </summary>
[System.Serializable]
public class TweenScaleStruct : TweenValueStructBase {
	
	public Vector3 FromScale;
	public Vector3 ToScale;

	public override void Execute() {
		if (this.FromUseCurrentValue) {
			// When FromUseCurrentValue is set, the current local scale is the start, falling back
			// to zero scale when there is no target.
			Vector3 fromScale = (this.EffectObject != null) ? this.EffectObject.transform.localScale : Vector3.zero;
			this.TweenScript = NGUIMethod.ScaleGameObject(this.EffectObject, this.Method, this.Style, this.Duration, this.Delay, fromScale, this.ToScale);
		} else {
			this.TweenScript =NGUIMethod.ScaleGameObject(this.EffectObject, this.Method, this.Style, this.Duration, this.Delay, this.FromScale, this.ToScale);
		}
	}
}
