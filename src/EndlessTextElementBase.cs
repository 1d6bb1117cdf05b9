/*
 * Shows one pooled floating text entry: a label with optional background and icon sprites that
 * moves by a tween and fades through a coroutine, then hides itself. IsPlaying marks the element
 * as busy, and the pool hands out elements whose flag is false. Init records every child widget,
 * and all alpha changes go through that set. method_Move must come before method_PlayShow, because
 * moves are ignored once playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndlessTextElementBase : MonoBehaviour
{
	public bool IsPlaying;
	protected float DelayDuration = 0.4f;
	/// <summary>
	/// Keys are every UIWidget under this object, inactive ones included, collected by Init;
	/// SetAlpha and WeigetAlpha reach only these widgets.
	/// </summary>
	protected Dictionary<UIWidget, float> Dic_Widget = new Dictionary<UIWidget, float>();
	protected WaitForEndOfFrame WaitForEOF = new WaitForEndOfFrame();

	public UILabel Label_Text;
	public UISprite Spirte_Icon;
	public UISprite Spirte_TextBG;

	public virtual void Init()
	{
		Dic_Widget.Clear();
		UIWidget[] widgets = transform.GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < widgets.Length; i++)
		{
			if (!Dic_Widget.ContainsKey(widgets[i]))
			{
				Dic_Widget.Add(widgets[i], widgets[i].alpha);
			}
		}
		Hide();
	}

	public virtual void Hide()
	{
		// IsPlaying is cleared before SetAlpha deactivates the object, so the OnDisable that
		// follows does not call Hide again.
		IsPlaying = false;
		SetAlpha(0);
		transform.localPosition = Vector3.zero;
	}

	public virtual void SetAlpha(float alpha)
	{
		foreach (UIWidget widget in Dic_Widget.Keys)
		{
			widget.alpha = alpha;
		}
		// Zero alpha also deactivates the object; any other value activates it.
		gameObject.SetActive(alpha != 0);
	}

	public virtual void method_SetText(string text, Color textColor, int fontSize)
	{
		Label_Text.text = text;
		Label_Text.color = textColor;
		Label_Text.fontSize = fontSize;
		if (Spirte_TextBG)
		{
			// This overload hides the background and the icon; the other overloads call it first
			// and then enable only the parts they set.
			Spirte_TextBG.enabled = false;
		}
		if (Spirte_Icon)
		{
			Spirte_Icon.enabled = false;
		}
	}

	public virtual void method_SetText(string text, Color textColor, Color bgColor, int fontSize)
	{
		method_SetText(text, textColor, fontSize);
		if (Spirte_TextBG)
		{
			Spirte_TextBG.color = bgColor;
			Spirte_TextBG.enabled = true;
		}
		if (Spirte_Icon)
		{
			Spirte_Icon.enabled = false;
		}
	}

	public virtual void method_SetText(string text, Color textColor, string iconSpriteName, int fontSize)
	{
		method_SetText(text, textColor, fontSize);
		if (Spirte_Icon)
		{
			Spirte_Icon.spriteName = iconSpriteName;
			Spirte_Icon.enabled = true;
		}
		if (Spirte_TextBG)
		{
			Spirte_TextBG.enabled = false;
		}
	}

	public virtual void method_SetText(string text, Color textColor, Color bgColor, string iconSpriteName, int fontSize)
	{
		method_SetText(text, textColor, fontSize);
		if (Spirte_TextBG)
		{
			Spirte_TextBG.color = bgColor;
			Spirte_TextBG.enabled = true;
		}
		if (Spirte_Icon)
		{
			Spirte_Icon.spriteName = iconSpriteName;
			Spirte_Icon.enabled = true;
		}
	}

	public virtual void method_Move(float duration, Vector3 toOffset)
    {
        if (IsPlaying)
        {
            return;
        }
        // Moves from Vector3.zero to toOffset once DelayDuration has passed.
        NGUIMethod.MoveGameObject(gameObject, UITweener.Method.Linear, UITweener.Style.Once, duration, DelayDuration, Vector3.zero, toOffset);
    }

    public virtual void method_Move(UITweener.Method method, float duration, Vector3 toOffset)
    {
        if (IsPlaying)
        {
            return;
        }
        NGUIMethod.MoveGameObject(gameObject, method, UITweener.Style.Once, duration, DelayDuration, Vector3.zero, toOffset);
    }

    public virtual void method_Move(float duration, Vector3 fromVector, Vector3 toVector)
	{
		if (IsPlaying)
		{
			return;
		}
		NGUIMethod.MoveGameObject(gameObject, UITweener.Method.Linear, UITweener.Style.Once, duration, DelayDuration, fromVector, toVector);
	}

	public virtual void method_Move(UITweener.Method method, float duration, Vector3 fromVector, Vector3 toVector)
    {
        if (IsPlaying)
        {
            return;
        }
        NGUIMethod.MoveGameObject(gameObject, method, UITweener.Style.Once, duration, DelayDuration, fromVector, toVector);
    }

    public virtual void method_PlayShow(EndlessTextUIBase.ShowType showType, float duration)
	{
		if (IsPlaying)
		{
			return;
		}
		// Marked busy before the coroutine starts, so the pool does not hand this element out
		// again until Hide clears the flag.
		IsPlaying = true;
		gameObject.SetActive(true);

		StartCoroutine(Show(showType, duration));
	}

	void OnDisable()
	{
		// When the object is deactivated mid-show, its coroutines stop and Show never reaches
		// Hide; resetting here frees the element for reuse.
		if (IsPlaying)
		{
			Hide();
		}
	}

	protected float WeigetAlpha
	{
		set
		{
			// Sets alpha without the activation toggle of SetAlpha, so a fade passing through 0
			// does not deactivate the object and stop the coroutine driving it.
			foreach (UIWidget widget in Dic_Widget.Keys)
			{
				widget.alpha = value;
			}
		}
	}

	protected virtual IEnumerator Show(EndlessTextUIBase.ShowType showType, float duration)
	{
		switch (showType)
		{
			case EndlessTextUIBase.ShowType.Normal:
				yield return StartCoroutine(AnimationShowValueTool.ins.GetAlphaValue(AniShowValueDefine.AlphaType.BattleText, duration, 0, (value) =>
				{
					WeigetAlpha = value;
				}, null));
				break;
			case EndlessTextUIBase.ShowType.Critical:
				// The scale animation runs beside the fade over half the duration and is not
				// awaited; only the fade decides when Hide runs.
				StartCoroutine(AnimationShowValueTool.ins.GetScaleValue(AniShowValueDefine.ScaleType.CriticalBattleText, duration * 0.5f, Vector3.zero, (Vector3 value) =>
				{
					transform.localScale = value;
				}, null));
				yield return StartCoroutine(AnimationShowValueTool.ins.GetAlphaValue(AniShowValueDefine.AlphaType.BattleText, duration, 0, (value) =>
				{
					WeigetAlpha = value;
				}, null));
				break;
		}

		Hide();
	}
}
