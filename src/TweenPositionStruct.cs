/*
 * Position tween settings; Execute starts a move on the target through NGUIMethod and keeps the
 * returned tweener in TweenScript.
 */
using UnityEngine;

[System.Serializable]
public class TweenPositionStruct : TweenValueStructBase {
	
	public Vector3 FromPosition;
	public Vector3 ToPosition;

	public override void Execute() {
		if (this.FromUseCurrentValue) {
			// When FromUseCurrentValue is set, the current local position is the start, falling
			// back to the origin when there is no target.
			Vector3 fromPos = (this.EffectObject != null) ? this.EffectObject.transform.localPosition : Vector3.zero;
			this.TweenScript = NGUIMethod.MoveGameObject(this.EffectObject, this.Method, this.Style, this.Duration, this.Delay, fromPos, this.ToPosition);
		} else {
			this.TweenScript = NGUIMethod.MoveGameObject(this.EffectObject, this.Method, this.Style, this.Duration, this.Delay, this.FromPosition, this.ToPosition);
		}
	}
}
