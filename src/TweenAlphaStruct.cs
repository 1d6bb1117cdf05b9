/*
 * Alpha tween settings. Execute starts a fade on the target through NGUIMethod and keeps the
 * returned tweener, while OnInstant writes ToAlpha to the widget without fading.
 */
using UnityEngine;

/// <summary>
/// For Tween Alpha
/// </summary>
[System.Serializable]
public class TweenAlphaStruct : TweenValueStructBase {
	
	public float FromAlpha = -1;
	public float ToAlpha;

	public override void OnInstant() {
		NGUIMethod.RemoveTween(this.EffectObject);
		if (this.WidgetScript != null) {
			this.WidgetScript.alpha = this.ToAlpha;
		}
	}

	public override void Execute() {
		if (this.FromUseCurrentValue) {
			// With FromUseCurrentValue set, the fade starts at the widget's current alpha, or at 0
			// when the target has no UIWidget; otherwise FromAlpha is used.
			float fromAlpha = (this.WidgetScript != null) ? this.WidgetScript.color.a : 0;
			this.TweenScript = NGUIMethod.FadeGameObjectAlpha(this.EffectObject, this.Method, this.Style, this.Duration, this.Delay, fromAlpha, this.ToAlpha);
		} else {
			this.TweenScript = NGUIMethod.FadeGameObjectAlpha(this.EffectObject, this.Method, this.Style, this.Duration, this.Delay, this.FromAlpha, this.ToAlpha);
		}
	}
}
