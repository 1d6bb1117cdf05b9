/*
 * Provides static NGUI helpers: BBCode text markup, scroll-view positioning, show/hide routing,
 * tween setup, world and mouse to UI coordinate conversion, and bulk widget updates. Each tween
 * family passes through a chain of overloads that fill in defaults and ends in one full-parameter
 * method. That method finds or adds the tween component on the target, overwrites its settings and
 * returns it for further setup. The coordinate helpers share a UIRoot that is found lazily, plus a
 * cached UI height and width; once a root exists these are read and then kept without being
 * recomputed. Show and hide calls go through UIShowCtrllerBase components when the object has any,
 * and toggle the GameObject directly otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIMethod
{
	/// <summary>
	/// Wraps the text in NGUI's bold BBCode tags; the label needs BBCode enabled for the tags to be
	/// parsed instead of shown.
	/// </summary>
	public static string GetBoldText(string info)
	{
		return "[b]" + info + "[/b]";
	}
	
	/// <summary>
	/// Wraps the text in a 24-bit colour tag built from the RGB channels only, so the colour's
	/// alpha is dropped; the closing [-] restores the label's previous colour.
	/// </summary>
	public static string GetColoredText(string info, Color toColor)
	{
		return "[" + NGUIText.EncodeColor24(toColor) + "]"  + info + "[-]";
	}

	/// <summary>
	/// Nests the colour tag inside the bold tags, so the tags close in the reverse order of
	/// opening.
	/// </summary>
	public static string GetBoldColoredText(string info, Color toColor)
	{
		return "[b][" + NGUIText.EncodeColor24(toColor) + "]"  + info + "[-][/b]";
	}

	/// <summary>
	/// Divisor that scales the target position down before it is added to the scroll view's
	/// momentum in SlideScrollViewToPos.
	/// </summary>
	private static float Unit = 2650f;

	/// <summary>
	/// Nudges the scroll view rather than placing it. The requested offset is added to the panel's
	/// current clip centre, scaled down by Unit and added to currentMomentum, so repeated calls
	/// accumulate. For example, toX 265 with a clip centre x of 0 adds 0.1 to the momentum's x.
	/// </summary>
	public static void SlideScrollViewToPos(UIScrollView scrollScript, float toX, float toY)
	{
		UIPanel scrollPanel = scrollScript.panel;

		if (scrollPanel != null)
		{
			float actualX = scrollPanel.finalClipRegion.x + toX;
			float actualY = scrollPanel.finalClipRegion.y + toY;
			Vector3 resultPos = new Vector3(actualX, actualY, 0f) / Unit;
			scrollScript.currentMomentum += resultPos;
		}
		
	}

	/// <summary>
	/// Places the scroll view at once. The panel moves to (toX, toY) and its clip offset is set to
	/// the negation, which keeps the clipped window in the same place while the content under it
	/// shifts. No spring or momentum is involved.
	/// </summary>
	public static void SetScrollViewToPos(UIScrollView scrollScript, float toX, float toY)
	{
		UIPanel scrollPanel = scrollScript.panel;

		if (scrollPanel != null)
		{
			scrollPanel.transform.localPosition = new Vector3(toX, toY, 0f);
			scrollPanel.clipOffset = new Vector2(-toX, -toY);
		}
	}

	/// <summary>
	/// Brings the clicked child into view smoothly. When a UICenterOnChild is supplied it does the
	/// work, but only while it is enabled; a disabled one means nothing moves, because the clipping
	/// branch is then not tried. Without a centre script, the panel must clip or nothing happens.
	/// </summary>
	static public void SlideScrollToClickTarget(UIScrollView scrollScript, UICenterOnChild centerScript, Transform target)
	{
		UIPanel scrollpanel = scrollScript.panel;
		if (centerScript != null)		//根据选中项平滑滑动
		{
			if (centerScript.enabled == true)
			{
				centerScript.CenterOn(target);
			}
		}
		else if (scrollpanel != null && scrollpanel.clipping != UIDrawCall.Clipping.None)	//根据选中项平滑滑动
		{
			// First we need to figure out the delta that would place the target item at the center of the scroll view,
			// regardless of whether the scroll view can actually move the content there.
			Vector3 vector = -scrollpanel.cachedTransform.InverseTransformPoint(target.position);

			// Constrain the calculated value if it shouldn't move along a specific axis
			if (!scrollScript.canMoveHorizontally)
				vector.x = scrollpanel.cachedTransform.localPosition.x;
			if (!scrollScript.canMoveVertically)
				vector.y = scrollpanel.cachedTransform.localPosition.y;

			// Spring the panel to this calculated position
			SpringPanel.Begin(scrollpanel.cachedGameObject, vector, 6);
		}
	}



	/// <summary>
	/// Shows or hides a GameObject. If it carries any UIShowCtrllerBase components, its own active
	/// flag is left alone and each controller whose ActiveSelf differs is told to change instead.
	/// Otherwise GameObject.SetActive is called only when the state actually differs. A null or
	/// destroyed target is ignored through Unity's object truth test.
	/// </summary>
	public static void SetActive(bool active, GameObject target)
	{
        if (target)
        {
            UIShowCtrllerBase[] show = target.GetComponents<UIShowCtrllerBase>();
            if (show == null || show.Length == 0)
            {
                if (target.activeSelf != active)
                {
                    target.SetActive(active);
                }
            }
            else
            {
                for (int i = 0, imax = show.Length; i < imax; ++i)
                {
                    if (show[i].ActiveSelf != active)
                    {
                        show[i].SetActive(active, false);
                    }
                }
            }
        }
    }

	/// <summary>
	/// Uses the same routing as SetActive, applied to the GameObject that owns the given component.
	/// GetComponents on a component searches its whole GameObject, so controllers on sibling
	/// components are found too.
	/// </summary>
	public static void SetObjectActive<T>(bool active, T target) where T : MonoBehaviour
    {
        if (target)
        {
			UIShowCtrllerBase[] show = target.GetComponents<UIShowCtrllerBase>();
            if (show == null || show.Length == 0)
            {
                if (target.gameObject.activeSelf != active)
                {
                    target.gameObject.SetActive(active);
                }
            }
            else
            {
                for (int i = 0, imax = show.Length; i < imax; ++i)
                {

                    if (show[i].ActiveSelf != active)
                    {
                        show[i].SetActive(active, false);
                    }
                }
            }
        }
    }

	/// <summary>
	/// Applies SetObjectActive to each element; null or destroyed entries are skipped by its check,
	/// but a null array throws.
	/// </summary>
	public static void SetObjectsActive<T>(bool active, params T[] objects) where T : MonoBehaviour
	{
		for (int i = 0, imax = objects.Length; i < imax; ++i)
		{
			SetObjectActive<T>(active, objects[i]);
		}
	}

	/// <summary>
	/// List form of the params overload, with the same per-element rules.
	/// </summary>
	public static void SetObjectsActive<T>(bool active, List<T> objects) where T : MonoBehaviour
	{
		for (int i = 0, imax = objects.Count; i < imax; ++i)
		{
			SetObjectActive<T>(active, objects[i]);
		}
	}

	//移动游戏物体到目标位置
	public static TweenPosition MoveGameObjectToTarget(GameObject effectObject, float Duration, Vector3 toPos)
	{
		// Defaults to linear easing, a single play and no delay. Every ...ToTarget overload starts
		// from the object's localPosition as read at call time.
		return MoveGameObjectToTarget(effectObject, UITweener.Method.Linear, UITweener.Style.Once, Duration, 0f, toPos);
	}
	//移动游戏物体到目标位置
	public static TweenPosition MoveGameObjectToTarget(GameObject effectObject, UITweener.Method method, float Duration, Vector3 toPos)
	{
		return MoveGameObjectToTarget(effectObject, method, UITweener.Style.Once, Duration, 0f, toPos);
	}
	//移动游戏物体到目标位置
	public static TweenPosition MoveGameObjectToTarget(GameObject effectObject, UITweener.Method method, float Duration, float delay, Vector3 toPos)
	{
		return MoveGameObjectToTarget(effectObject, method, UITweener.Style.Once, Duration, delay, toPos);
	}
	//移动游戏物体到目标位置
	public static TweenPosition MoveGameObjectToTarget(GameObject effectObject, UITweener.Method method, UITweener.Style style, float Duration, Vector3 toPos)
	{
		// Because the start is read now, calling this while a move is playing starts the new tween
		// from wherever the object has got to.
		return MoveGameObject(effectObject, method, style, Duration, 0f, effectObject.transform.localPosition, toPos);
	}
	//移动游戏物体到目标位置
	public static TweenPosition MoveGameObjectToTarget(GameObject effectObject, UITweener.Method method, UITweener.Style style, float Duration, float delay, Vector3 toPos)
	{
		return MoveGameObject(effectObject, method, style, Duration, delay, effectObject.transform.localPosition, toPos);
	}

	//移动游戏物体
	public static TweenPosition MoveGameObject(GameObject effectObject, float duration, Vector3 fromPos, Vector3 toPos)
	{
		// Start and end are given explicitly in local space, so the object jumps to fromPos when
		// the tween samples its first frame instead of sliding from where it is.
		return MoveGameObject(effectObject, UITweener.Method.Linear, UITweener.Style.Once, duration, 0f, fromPos, toPos);
	}
	//移动游戏物体
	public static TweenPosition MoveGameObject(GameObject effectObject, UITweener.Method method, float duration, Vector3 fromPos, Vector3 toPos)
	{
		return MoveGameObject(effectObject, method, UITweener.Style.Once, duration, 0f, fromPos, toPos);
	}
	//移动游戏物体
	public static TweenPosition MoveGameObject(GameObject effectObject, UITweener.Method method, float duration, float delay, Vector3 fromPos, Vector3 toPos)
	{
		return MoveGameObject(effectObject, method, UITweener.Style.Once, duration, delay, fromPos, toPos);
	}
	//移动游戏物体
	public static TweenPosition MoveGameObject(GameObject effectObject, UITweener.Method method, UITweener.Style style, float duration, Vector3 fromPos, Vector3 toPos)
	{
		return MoveGameObject(effectObject, method, style, duration, 0f, fromPos, toPos);
	}
	//移动游戏物体
	public static TweenPosition MoveGameObject(GameObject effectObject, UITweener.Method method, UITweener.Style style, float duration, float delay, Vector3 fromPos, Vector3 toPos)
	{
		// Only one TweenPosition is kept per object: an existing one is reused and reconfigured,
		// so calling this during a move replaces that move's settings.
		TweenPosition tweenPos = effectObject.GetComponent<TweenPosition>();

		// Records whether the tween was already on the object, taken before any component is added
		// below.
		bool addComponentFlag = tweenPos != null;

		if (tweenPos == null)
		{
			tweenPos = effectObject.AddComponent<TweenPosition>();
		}

		tweenPos.method = method;
		tweenPos.style = style;
		tweenPos.duration = duration;
		tweenPos.delay = delay;
		tweenPos.from = fromPos;
		tweenPos.to = toPos;
		// The tween runs on scaled time, so it pauses while Time.timeScale is 0.
		tweenPos.ignoreTimeScale = false;

		// A reused tween may have finished and disabled itself, so it is rewound to its start and
		// enabled to play again; a freshly added component is left to start by itself.
		if (addComponentFlag)
		{
			tweenPos.ResetToBeginning();
			tweenPos.enabled = true;
		}

		return tweenPos;
	}

	//旋转游戏物体
	public static TweenRotation RotateGameObject(GameObject effectObject, float duration, Vector3 toRot)
	{
		// Rotation overloads fill in linear easing, no delay and style Once when these are
		// omitted, and use the current localEulerAngles read at call time when no start is given.
		// All of them end in the full form below.
		return RotateGameObject(effectObject, UITweener.Method.Linear, duration, 0f, toRot);
	}
	//旋转游戏物体
	public static TweenRotation RotateGameObject(GameObject effectObject, float duration, Vector3 fromRot, Vector3 toRot)
	{
		return RotateGameObject(effectObject, UITweener.Method.Linear, duration, 0f, fromRot, toRot);
	}
	//旋转游戏物体
	public static TweenRotation RotateGameObject(GameObject effectObject, UITweener.Method method, float duration, Vector3 toRot)
	{
		return RotateGameObject(effectObject, method, duration, 0f, toRot);
	}
	//旋转游戏物体
	public static TweenRotation RotateGameObject(GameObject effectObject, UITweener.Method method, float duration, Vector3 fromRot, Vector3 toRot)
	{
		return RotateGameObject(effectObject, method, duration, 0f, fromRot, toRot);
	}
	//旋转游戏物体
	public static TweenRotation RotateGameObject(GameObject effectObject, UITweener.Method method, float duration, float delay, Vector3 toRot)
	{
		return RotateGameObject(effectObject, method, duration, delay, effectObject.transform.localEulerAngles, toRot);
	}
	//旋转游戏物体
	public static TweenRotation RotateGameObject(GameObject effectObject, UITweener.Method method, float duration, float delay, Vector3 fromRot, Vector3 toRot)
	{
		return RotateGameObject(effectObject, method, UITweener.Style.Once, duration, delay, fromRot, toRot);
	}
	//旋转游戏物体
	public static TweenRotation RotateGameObject(GameObject effectObject, UITweener.Method method, UITweener.Style style, float duration, float delay, Vector3 fromRot, Vector3 toRot)
	{
		// Follows the same find-or-add, overwrite and rewind-if-reused sequence as MoveGameObject,
		// for TweenRotation.
		TweenRotation tweenRot = effectObject.GetComponent<TweenRotation>();
		
		bool addComponentFlag = tweenRot != null;

		if (tweenRot == null)
		{
			tweenRot = effectObject.AddComponent<TweenRotation>();
		}

		tweenRot.method = method;
		tweenRot.style = style;
		tweenRot.duration = duration;
		tweenRot.delay = delay;
		tweenRot.from = fromRot;
		tweenRot.to = toRot;
		tweenRot.ignoreTimeScale = false;
		
		if (addComponentFlag)
		{
			tweenRot.ResetToBeginning();
			tweenRot.enabled = true;
		}

		return tweenRot;
	}
	
	//缩放游戏物体
	public static TweenScale ScaleGameObject(GameObject effectObject, float duration, Vector3 toScale)
	{
		// Scale overloads apply the same defaults and use the current localScale as the start when
		// none is given.
		return ScaleGameObject(effectObject, UITweener.Method.Linear, duration, 0f, effectObject.transform.localScale, toScale);
	}
	//缩放游戏物体
	public static TweenScale ScaleGameObject(GameObject effectObject, UITweener.Method method, float duration, Vector3 toScale)
	{
		return ScaleGameObject(effectObject, method, duration, 0f, effectObject.transform.localScale, toScale);
	}
	//缩放游戏物体
	public static TweenScale ScaleGameObject(GameObject effectObject, UITweener.Method method, float duration, Vector3 fromScale, Vector3 toScale)
	{
		return ScaleGameObject(effectObject, method, duration, 0f, fromScale, toScale);
	}
	//缩放游戏物体
	public static TweenScale ScaleGameObject(GameObject effectObject, UITweener.Method method, float duration, float delay, Vector3 toScale)
	{
		return ScaleGameObject(effectObject, method, duration, delay, effectObject.transform.localScale, toScale);
	}
	//缩放游戏物体
	public static TweenScale ScaleGameObject(GameObject effectObject, UITweener.Method method, float duration, float delay, Vector3 fromScale, Vector3 toScale)
	{
		return ScaleGameObject(effectObject, method, UITweener.Style.Once, duration, delay, fromScale, toScale);
	}
	//缩放游戏物体
	public static TweenScale ScaleGameObject(GameObject effectObject, UITweener.Method method, UITweener.Style style, float duration, float delay, Vector3 toScale)
	{
		return ScaleGameObject(effectObject, method, style, duration, delay, effectObject.transform.localScale, toScale);
	}
	//缩放游戏物体
	public static TweenScale ScaleGameObject(GameObject effectObject, UITweener.Method method, UITweener.Style style, float duration, Vector3 fromScale, Vector3 toScale)
	{
		return ScaleGameObject(effectObject, method, style, duration, 0f, fromScale, toScale);
	}
	//缩放游戏物体
	public static TweenScale ScaleGameObject(GameObject effectObject, UITweener.Method method, UITweener.Style style, float duration, float delay, Vector3 fromScale, Vector3 toScale)
	{
		// Follows the same sequence as MoveGameObject for TweenScale; a reused tween's earlier
		// from, to and timing values are all overwritten.
		TweenScale tweenScale = effectObject.GetComponent<TweenScale>();

		bool addComponentFlag = tweenScale != null;

		if (tweenScale == null)
		{
			tweenScale = effectObject.AddComponent<TweenScale>();
		}

		tweenScale.method = method;
		tweenScale.style = style;
		tweenScale.duration = duration;
		tweenScale.delay = delay;
		tweenScale.from = fromScale;
		tweenScale.to = toScale;
		tweenScale.ignoreTimeScale = false;

		if (addComponentFlag)
		{
			tweenScale.ResetToBeginning();
			tweenScale.enabled = true;
		}

		return tweenScale;
	}

	//渐变游戏物体颜色到目标颜色
	public static TweenColor FadeGameObjectColorTo(GameObject effectObject, float duration, Color toColor)
	{
		// Colour "To" overloads take the start colour from the object's UIWidget and fill in
		// linear easing, style Once and no delay as needed.
		return FadeGameObjectColorTo(effectObject, UITweener.Method.Linear, UITweener.Style.Once, duration, 0f, toColor);
	}
	//渐变游戏物体颜色到目标颜色
	public static TweenColor FadeGameObjectColorTo(GameObject effectObject, UITweener.Method method, float duration, Color toColor)
	{
		return FadeGameObjectColorTo(effectObject, method, UITweener.Style.Once, duration, 0f, toColor);
	}
	//渐变游戏物体颜色到目标颜色
	public static TweenColor FadeGameObjectColorTo(GameObject effectObject, UITweener.Method method, UITweener.Style style, float duration, Color toColor)
	{
		return FadeGameObjectColorTo(effectObject, method, style, duration, 0f, toColor);
	}
	//渐变游戏物体颜色到目标颜色
	public static TweenColor FadeGameObjectColorTo(GameObject effectObject, UITweener.Method method, UITweener.Style style, float duration, float delay, Color toColor)
	{
		// Only a UIWidget on the object itself is consulted. Without one the start colour is
		// white, so the tween begins from white rather than from the current look.
		UIWidget uiwidget = effectObject.GetComponent<UIWidget>();

		Color fromColor = uiwidget != null ? uiwidget.color : Color.white;

		return FadeGameObjectColor(effectObject, method, style, duration, delay, fromColor, toColor);
	}
	
	//渐变游戏物体颜色
	public static TweenColor FadeGameObjectColor(GameObject effectObject, float duration, Color fromColor, Color toColor)
	{
		return FadeGameObjectColor(effectObject, UITweener.Method.Linear, UITweener.Style.Once, duration, 0f, fromColor, toColor);
	}
	//渐变游戏物体颜色
	public static TweenColor FadeGameObjectColor(GameObject effectObject, UITweener.Method method, float duration, Color fromColor, Color toColor)
	{
		return FadeGameObjectColor(effectObject, method, UITweener.Style.Once, duration, 0f, fromColor, toColor);
	}
	//渐变游戏物体颜色
	public static TweenColor FadeGameObjectColor(GameObject effectObject, UITweener.Method method, UITweener.Style style, float duration, Color fromColor, Color toColor)
	{
		return FadeGameObjectColor(effectObject, method, style, duration, 0f, fromColor, toColor);
	}
	//渐变游戏物体颜色
	public static TweenColor FadeGameObjectColor(GameObject effectObject, UITweener.Method method, UITweener.Style style, float duration, float delay, Color fromColor, Color toColor)
	{
		// Follows the same find-or-add, overwrite and rewind-if-reused sequence for TweenColor.
		TweenColor tweenColor = effectObject.GetComponent<TweenColor>();

		bool addComponentFlag = tweenColor != null;

		if (tweenColor == null)
		{
			tweenColor = effectObject.AddComponent<TweenColor>();
		}
		
		tweenColor.method = method;
		tweenColor.style = style;
		tweenColor.duration = duration;
		tweenColor.delay = delay;
		tweenColor.from = fromColor;
		tweenColor.to = toColor;
		tweenColor.ignoreTimeScale = false;

		if (addComponentFlag)
		{
			tweenColor.ResetToBeginning();
			tweenColor.enabled = true;
		}

		return tweenColor;
	}

	//渐变游戏物体透明度到目标透明度
	public static TweenAlpha FadeGameObjectAlphaTo(GameObject effectObject, float duration, float toAlpha)
	{
		// Alpha "To" overloads fill in the same defaults and read the start alpha from the
		// object's widget.
		return FadeGameObjectAlphaTo(effectObject, UITweener.Method.Linear, UITweener.Style.Once, duration, 0f, toAlpha);
	}
	//渐变游戏物体透明度到目标透明度
	public static TweenAlpha FadeGameObjectAlphaTo(GameObject effectObject, UITweener.Method method, float duration, float toAlpha)
	{
		return FadeGameObjectAlphaTo(effectObject, method, UITweener.Style.Once, duration, 0f, toAlpha);
	}
	//渐变游戏物体透明度到目标透明度
	public static TweenAlpha FadeGameObjectAlphaTo(GameObject effectObject, UITweener.Method method, UITweener.Style style, float duration, float toAlpha)
	{
		return FadeGameObjectAlphaTo(effectObject, method, style, duration, 0f, toAlpha);
	}
	//渐变游戏物体透明度到目标透明度
	public static TweenAlpha FadeGameObjectAlphaTo(GameObject effectObject, UITweener.Method method, UITweener.Style style, float duration, float delay, float toAlpha)
	{
		UIWidget uiwidget = effectObject.GetComponent<UIWidget>();

		// With no UIWidget on the object the start alpha is 0, so the object fades in from fully
		// transparent.
		float fromAlpha = uiwidget != null ? uiwidget.color.a : 0f;

		return FadeGameObjectAlpha(effectObject, method, style, duration, delay, fromAlpha, toAlpha);
	}

	//渐变游戏物体透明度
	public static TweenAlpha FadeGameObjectAlpha(GameObject effectObject, float duration, float fromAlpha, float toAlpha)
	{
		return FadeGameObjectAlpha(effectObject, UITweener.Method.Linear, UITweener.Style.Once, duration, 0f, fromAlpha, toAlpha);
	}
	//渐变游戏物体透明度
	public static TweenAlpha FadeGameObjectAlpha(GameObject effectObject, UITweener.Method method, float duration, float fromAlpha, float toAlpha)
	{
		return FadeGameObjectAlpha(effectObject, method, UITweener.Style.Once, duration, 0f, fromAlpha, toAlpha);
	}
	//渐变游戏物体透明度
	public static TweenAlpha FadeGameObjectAlpha(GameObject effectObject, UITweener.Method method, UITweener.Style style, float duration, float fromAlpha, float toAlpha)
	{
		return FadeGameObjectAlpha(effectObject, method, style, duration, 0f, fromAlpha, toAlpha);
	}
	//渐变游戏物体透明度
	public static TweenAlpha FadeGameObjectAlpha(GameObject effectObject, UITweener.Method method, UITweener.Style style, float duration, float delay, float fromAlpha, float toAlpha)
	{
		// Follows the same find-or-add, overwrite and rewind-if-reused sequence for TweenAlpha.
		TweenAlpha tweenAlpha = effectObject.GetComponent<TweenAlpha>();

		bool addComponentFlag = tweenAlpha != null;

		if (tweenAlpha == null)
		{
			tweenAlpha = effectObject.AddComponent<TweenAlpha>();
		}
		
		tweenAlpha.method = method;
		tweenAlpha.style = style;
		tweenAlpha.duration = duration;
		tweenAlpha.delay = delay;
		tweenAlpha.from = fromAlpha;
		tweenAlpha.to = toAlpha;
		tweenAlpha.ignoreTimeScale = false;
		
		if (addComponentFlag)
		{
			tweenAlpha.ResetToBeginning();
			tweenAlpha.enabled = true;
		}

		return tweenAlpha;
	}

	/*****************************************************************************************************/
	#region Position convertion 
	/*****************************************************************************************************/
	private static UIRoot NGUIRoot;
	/// <summary>
	/// Cached root height and derived width. A value of 0 means not yet computed, so both
	/// properties repeat the lookup on each read until a UIRoot exists.
	/// </summary>
	private static int _Height = 0;
	private static int _Width = 0;

	/// <summary>
	/// Returns the UIRoot's activeHeight, found by a scene-wide search on first use and cached
	/// after that. With no UIRoot in the scene it returns 0 and searches again on the next read.
	/// Later changes to the root's height are not picked up.
	/// </summary>
	public static int UIHeight
	{
		get
		{
			if (_Height == 0) {

				if (NGUIRoot == null)
				{
					NGUIRoot = Object.FindObjectOfType<UIRoot>();
				}

				if (NGUIRoot != null)
				{
					_Height = NGUIRoot.activeHeight;
				}
			}

			return _Height;
		}
	}

	/// <summary>
	/// Derives the width from UIHeight and the screen's aspect ratio. For example, a height of 720
	/// on a 1920x1080 screen gives round(720 × 1920 / 1080) = 1280. The result is cached like the
	/// height, so it reflects the screen size at the first successful read.
	/// </summary>
	public static int UIWidth
	{
		get
		{
			if (_Width == 0) {

				if (NGUIRoot == null)
				{
					NGUIRoot = Object.FindObjectOfType<UIRoot>();
				}

				if (NGUIRoot != null)
				{
					_Width = Mathf.RoundToInt(UIHeight * (float)Screen.width / (float)Screen.height);
				}
			}

			return _Width;
		}
	}

	/// <summary>
	/// Converts the target's world position, using the cached UI size.
	/// </summary>
	public static Vector3 WorldPositionToUIPosition(Camera worldCamera, Transform target)
	{
		return WorldPositionToUIPosition(worldCamera, target.position);
	}

	public static Vector3 WorldPositionToUIPosition(Camera worldCamera, Vector3 targetPoint)
	{
		return WorldPositionToUIPosition(worldCamera, targetPoint, UIWidth, UIHeight);
	}
	
	/// <summary>
	/// Converts the target's world position with a caller-supplied UI size in place of the cached
	/// one.
	/// </summary>
	public static Vector3 WorldPositionToUIPosition(Camera worldCamera, Transform target, int width, int height)
	{
		return WorldPositionToUIPosition(worldCamera, target.position, width, height);
	}

	/// <summary>
	/// Projects through the given camera to viewport coordinates (0 to 1 across the view),
	/// recentres them on 0 and scales them to UI units, so the result is relative to the screen
	/// centre. For example, viewport (0.75, 0.5) with width 1280 gives x = 0.25 × 1280 = 320 and y
	/// = 0. The viewport depth is dropped.
	/// </summary>
	public static Vector3 WorldPositionToUIPosition(Camera worldCamera, Vector3 targetPoint, int width, int height)
	{
		Vector2 pos = (Vector2)worldCamera.WorldToViewportPoint(targetPoint);
		return new Vector3((pos.x - 0.5f) * width, (pos.y - 0.5f) * height, 0f);
	}

	public static Vector3 GetMouseUIPosition()
	{
		return GetMouseUIPosition(UIWidth, UIHeight);
	}

	/// <summary>
	/// Uses the same centring for the mouse, dividing by the screen size instead of projecting
	/// through a camera. A mouse at (960, 540) on a 1920x1080 screen maps to (0, 0).
	/// </summary>
	public static Vector3 GetMouseUIPosition(int width, int height)
	{
		return new Vector3((Input.mousePosition.x/Screen.width-0.5f) * width, (Input.mousePosition.y/Screen.height-0.5f) * height, 0f);
	}

	/*****************************************************************************************************/
	#endregion
	/*****************************************************************************************************/

	
	/*****************************************************************************************************/
	#region update NGUI UIWidget
	/*****************************************************************************************************/

	public static void UpdateUILabels(List<UILabel> target, string text)
	{
		// Each bulk update skips null or destroyed entries through Unity's truth test, but the
		// list itself must not be null.
		for (int i = 0, imax = target.Count; i < imax; i++)
		{
			if (target[i])
			{
				target[i].text = text;
			}
		}
	}

	public static void UpdateUILabelsColor(List<UILabel> target, Color color)
	{
		for (int i = 0, imax = target.Count; i < imax; i++)
		{
			if (target[i])
			{
				target[i].color = color;
			}
		}
	}

	public static void UpdateUISpritesColor(List<UISprite> target, Color color)
	{
		for (int i = 0, imax = target.Count; i < imax; i++)
		{
			if (target[i])
			{
				target[i].color = color;
			}
		}
	}

	public static void UpdateUISprites(List<UISprite> target, string spriteName, bool fitImage = false)
	{
		for (int i = 0, imax = target.Count; i < imax; i++)
		{
			if (target[i])
			{
				target[i].spriteName = spriteName;
				// With fitImage set, MakePixelPerfect resizes each sprite to the new sprite's
				// native size.
				if (fitImage)
				{
					target[i].MakePixelPerfect();
				}
			}
		}
	}

	public static void UpdateUISliders(List<UISlider> target, float sValue)
	{
		for (int i = 0, imax = target.Count; i < imax; i++)
		{
			if (target[i])
			{
				target[i].value = sValue;
			}
		}
	}

	public static void UpdateUITextures(List<UITexture> target, Texture2D mainTexture, bool fitImage = false)
	{
		for (int i = 0, imax = target.Count; i < imax; i++)
		{
			if (target[i])
			{
				target[i].mainTexture = mainTexture;
				// With fitImage set, each texture widget is resized to the new texture's native
				// size.
				if (fitImage)
				{
					target[i].MakePixelPerfect();
				}
			}
		}
	}

	public static void UpdateUISpritesFillAmount(List<UISprite> target, float sValue)
	{
		for (int i = 0, imax = target.Count; i < imax; i++)
		{
			if (target[i])
			{
				// NGUI clamps fillAmount to the 0 to 1 range, and only filled sprites show it.
				target[i].fillAmount = sValue;
			}
		}
	}

	/*****************************************************************************************************/
	#endregion
	/*****************************************************************************************************/

	public static void FadeChildrenGameObjects(GameObject target, UITweener.Method method, float duration, float fromAlpha, float toAlpha)
	{
		// Turns the alphas into white colours, so each child's colour is also tweened to white and
		// any tint is lost.
		FadeChildrenGameObjects(target, method, duration, new Color(1f, 1f, 1f, fromAlpha), new Color(1f, 1f, 1f, toAlpha));
	}

	/// <summary>
	/// Only direct children are faded; the target itself and deeper descendants are untouched. Each
	/// child gets its own TweenColor, which starts from fromColor with style Once and no delay.
	/// </summary>
	public static void FadeChildrenGameObjects(GameObject target, UITweener.Method method, float duration, Color fromColor, Color toColor)
	{
		foreach(Transform child in target.transform)
		{
			FadeGameObjectColor(child.gameObject, method, duration, fromColor, toColor);
		}
	}

	/// <summary>
	/// Destroys every UITweener on the object, whatever its kind; Unity's Destroy takes effect at
	/// the end of the frame, so the tweens still exist until then.
	/// </summary>
	public static void RemoveTween(GameObject effectObject)
	{
		UITweener[] tweens = effectObject.GetComponents<UITweener>();
		
		for (int i = 0, imax = tweens.Length; i < imax; i++)
		{
			Object.Destroy(tweens[i]);
		}
	}

	/// <summary>
	/// Rewinds and re-enables every tweener on the object so all of them replay from the start; a
	/// null object is ignored.
	/// </summary>
	public static void ResetTweenState(GameObject effectObject)
	{
		if (effectObject != null)
		{
			UITweener[] tweens = effectObject.GetComponents<UITweener>();
			
			for (int i = 0, imax = tweens.Length; i < imax; i++)
			{
				tweens[i].ResetToBeginning();
				tweens[i].enabled = true;
				tweens[i] = null;
			}
			tweens = null;
		}
	}
}
