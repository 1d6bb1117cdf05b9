/*
 * A UI state that, on its first Init, finds its UIPanel and hides those listed objects that are
 * active, then on every Init passes its depth to the attached PanelDepthValue entries.
 * CoroutineEnd deactivates the state, shows again only the objects it hid and clears IsInit, so
 * the next start repeats the hiding.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI專用物件類別之抽象類別
/// </summary>
public class PanelStateBase : StatePattenBase, IClearStruct
{
	#region ＰＵＢＬＩＣ　ＭＥＴＨＯＤ
	
	/// <summary>
	/// Each entry is given this panel's depth by UpdateDepth; MaxAddDepthAmount reads their Offset
	/// values.
	/// </summary>
	public List<PanelDepthValue> OnBoardPanels = new List<PanelDepthValue>();

	public List<GameObject> HideObjectsWhenActive = new List<GameObject>();

	#endregion

	#region ＰＲＯＰＥＲＴＹ

	private string _StateName = "";

	/// <summary>
	/// Holds only objects this state itself hid, so objects that were already inactive stay hidden
	/// at the end.
	/// </summary>
	List<GameObject> CacheHideList = new List<GameObject>();

	#endregion

	#region ＩＭＰＬＥＭＥＮＴ

	public UIPanel Panel;
	protected GameObject Self;

	#endregion

	#region ＯＶＥＲＲＩＤＥ　ＭＥＴＨＯＤ

	/// <summary>
	/// With no panel the getter gives 0 and the setter still calls UpdateDepth, which then returns
	/// early.
	/// </summary>
	public int Depth
	{
		get
		{
			if (Panel != null)
			{
				return Panel.depth;
			}
			else
			{
				return 0;
			}
		}

		set
		{
			if (Panel != null)
			{
				Panel.depth = value;
			}

			UpdateDepth();
		}
	}

	/// <summary>
	/// Largest Offset, never below 0: offsets 2, 5 and 1 give 5, and with Depth 10 MaxDepth is then
	/// 15.
	/// </summary>
	public int MaxAddDepthAmount
	{
		get
		{
			int getNum = 0;

			for (int i = 0, getCount = OnBoardPanels.Count; i < getCount; i++)
			{
				if (getNum < OnBoardPanels[i].Offset)
				{
					getNum = OnBoardPanels[i].Offset;
				}
			}

			return getNum;
		}
	}

	public int MaxDepth
	{
		get
		{
			return Depth + MaxAddDepthAmount;
		}
	}

	public string StateName
	{
		get
		{
			// The name is derived once from the object name and cached; an empty result is
			// recomputed on each read.
			if (string.IsNullOrEmpty(_StateName))
			{
				_StateName = GetStateName(gameObject.name);
			}

			return _StateName;
		}
	}
	public override void Init(params object[] values)
	{
		if (!IsInit)
		{
			IsInit = true;

			Self = gameObject;

			if (Panel == null)
			{
				Panel = GetComponent<UIPanel>();
			}

			for (int i = 0, getCount = HideObjectsWhenActive.Count; i < getCount; i++)
			{
				if (HideObjectsWhenActive[i].activeSelf)
				{
					CacheHideList.Add(HideObjectsWhenActive[i]);
					HideObjectsWhenActive[i].SetActive(false);
				}
			}
		}

		// Runs on every Init, not just the first, so the current depth is passed to the entries
		// each time the state starts.
		UpdateDepth();

		base.Init(values);
	}

	/// <summary>
	/// 更新自己的層數以及其他在panel上面的元件
	/// </summary>
	protected void UpdateDepth()
	{
		if (Panel == null) { return; }

		int forIndex = Depth;

		for (int i = 0, getCount = OnBoardPanels.Count; i < getCount; i++)
		{
			OnBoardPanels[i].SetDepth(forIndex);
		}
	}

	/// <summary>
	/// 初始化物件而以，使用時，務必於Start()初始化。.
	/// </summary>
	public virtual void Clear()
	{

	}

	public virtual void UpdateUI()
	{

	}

	public override IEnumerator CoroutineInit(params object[] values)
	{
		Init(values);

		yield return WaitForEOF;
	}

	public override IEnumerator CoroutineEnd(params object[] values)
	{
		Self.SetActive(false);

		for (int i = 0, getCount = CacheHideList.Count; i < getCount; i++)
		{
			// getCount is read before any removal, so the loop runs once per cached object, always
			// taking the current first entry.
			CacheHideList[0].SetActive(true);
			CacheHideList.RemoveAt(0);
		}
		// The next start inits again, so the objects are hidden again.
		IsInit = false;

		yield return WaitForEOF;
	}

	/// <summary>
	/// /取得狀態名稱
	/// </summary>
	/// <param name="objName"></param>
	/// <returns></returns>
	public virtual string GetStateName(string objName)
	{
		return Method.GetLastCharString(objName, '_');
	}
	#endregion
}
