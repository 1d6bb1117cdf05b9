/*
 * Keeps a pool of EndlessTextElementBase children that show floating text. Awake takes over any
 * child elements already present and creates more from Prefab_ShowObj until DefaultCount exist.
 * Each request uses the first element that is not playing, and a new one is created when all are
 * busy. Text and show are separate calls; setting text does not mark an element as playing, so the
 * show call that follows picks that same free element.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessTextUIBase : MonoBehaviour
{
	public enum ShowType
	{
		Normal,
		Critical,
	}

	public int DefaultCount = 8;
	public int DefaultFontSize = 28;
	public GameObject Prefab_ShowObj;

	protected List<EndlessTextElementBase> List_ElementPool = new List<EndlessTextElementBase>();

	public virtual void method_SetText(string text, Color textColor, int fontSize = 0)
	{
		if (fontSize <= 0)
		{
			// A fontSize of 0 or below, the default, falls back to DefaultFontSize.
			fontSize = DefaultFontSize;
		}
		GetAbleToPlayElement().method_SetText(text, textColor, fontSize);
	}

	public virtual void method_SetText(string text, Color textColor, Color bgColor, int fontSize = 0)
	{
		if (fontSize <= 0)
		{
			fontSize = DefaultFontSize;
		}
		GetAbleToPlayElement().method_SetText(text, textColor, bgColor, fontSize);
	}

	public virtual void method_SetText(string text, Color textColor, string iconSpriteName, int fontSize = 0)
	{
		if (fontSize <= 0)
		{
			fontSize = DefaultFontSize;
		}
		GetAbleToPlayElement().method_SetText(text, textColor, iconSpriteName, fontSize);
	}

	public virtual void method_SetText(string text, Color textColor, Color bgColor, string iconSpriteName, int fontSize = 0)
	{
		if (fontSize <= 0)
		{
			fontSize = DefaultFontSize;
		}
		GetAbleToPlayElement().method_SetText(text, textColor, bgColor, iconSpriteName, fontSize);
	}

	public virtual void method_ShowMoveUpText(ShowType showType, float duration, float fromY, float toY)
	{
		EndlessTextElementBase element = GetAbleToPlayElement();
		// Move is called before PlayShow because the element ignores moves once it is playing;
		// e.g. fromY 0 and toY 50 move it from (0,0,0) to (0,50,0).
		element.method_Move(duration, Vector3.up * fromY, Vector3.up * toY);
		element.method_PlayShow(showType, duration);
	}

	public virtual void method_ShowMoveUpText(ShowType showType, UITweener.Method method, float duration, float fromY, float toY)
	{
		EndlessTextElementBase element = GetAbleToPlayElement();
		element.method_Move(method, duration, Vector3.up * fromY, Vector3.up * toY);
		element.method_PlayShow(showType, duration);
	}

	public virtual void method_ShowText(ShowType showType, float duration, Vector3 toOffset)
	{
		EndlessTextElementBase element = GetAbleToPlayElement();
		element.method_Move(duration, toOffset);
		element.method_PlayShow(showType, duration);
	}

	public virtual void method_ShowText(ShowType showType, UITweener.Method method, float duration, Vector3 toOffset)
	{
		EndlessTextElementBase element = GetAbleToPlayElement();
		element.method_Move(method, duration, toOffset);
		element.method_PlayShow(showType, duration);
	}

	protected virtual EndlessTextElementBase GetAbleToPlayElement()
	{
		for (int i = 0, imax = List_ElementPool.Count; i < imax; i++)
		{
			if (!List_ElementPool[i].IsPlaying)
			{
				return List_ElementPool[i];
			}
		}
		// When every element is busy the pool grows by one; elements are not removed apart from
		// the reset in Awake.
		return AddNewElement();
	}

	protected virtual EndlessTextElementBase AddNewElement()
	{
		GameObject go = Method.GenerateObject(Prefab_ShowObj, transform);
		go.name = "Element_" + Method.GetNumberIndexNameRule(List_ElementPool.Count + 1, 100);
		EndlessTextElementBase element = go.GetComponent<EndlessTextElementBase>();
		// Init records the new element's widgets and hides it before first use.
		element.Init();
		List_ElementPool.Add(element);
		return element;
	}

	protected void Awake()
	{
		List_ElementPool.Clear();
		EndlessTextElementBase[] elements = transform.GetComponentsInChildren<EndlessTextElementBase>(true);
		int pointer = 0;
		for (int i = 0; i < elements.Length; i++)
		{
			elements[i].gameObject.name = "Element_" + Method.GetNumberIndexNameRule(pointer + 1, 100);
			elements[i].Init();
			List_ElementPool.Add(elements[i]);
			pointer++;
		}
		if (DefaultCount > pointer)
		{
			// Tops the pool up to DefaultCount; e.g. 3 existing children with DefaultCount 8
			// create 5 more, and 9 or more children create none.
			for (int i = 0; i < DefaultCount - pointer; i++)
			{
				AddNewElement();
			}
		}
	}
}
