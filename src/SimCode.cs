/*
 * Development helper that activates the objects listed in ActiveObjs on start. From the
 * component's context menu it asks the first SelectInteractionWindow found to auto-select the
 * event and interaction given by EventIndex and InteractiveIndex. A lazily resolved static
 * instance gives other code access to its settings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Battlehub.RTCommon;
using Battlehub.UIControls;
using Connect;
using Connect.Games;

public class SimCode : MonoBehaviour
{
	public bool AutoLogin = true;

	public bool AutoSelectInteractive = true;
	public int EventIndex = 2;
	public int InteractiveIndex = 1;		//選到第幾個互動 做修改用

	public bool EnableGetSceneScreenshot = true;

	private static SimCode gins;
	public static SimCode ins
	{
		get
		{
			if (gins == null)
			{
				gins = Method.GetInstance<SimCode>(true);
			}
			return gins;
		}
	}

	public GameObject[] ActiveObjs;
	public List<M4SimulateJson> Data;

	public M4Data_Extension 已經編輯過的M4資料;

	[ContextMenu("AutoSelect")]
	void	AutoSelect()
	{
		M4Editor.SelectInteractionWindow selectWin = FindObjectOfType<M4Editor.SelectInteractionWindow>();
		if (selectWin != null)
		{
			selectWin.AutoSelect(EventIndex, InteractiveIndex);
		}
	}

	/// <summary>
	/// Start is a coroutine that ends at once, so its work happens in a single frame.
	/// </summary>
	IEnumerator Start()
	{
		Method.SetObjectsActive(true,ActiveObjs);
		yield break;
	}
}
