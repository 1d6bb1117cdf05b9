/*
 * Switches a background between textures by passing every request to a Controller_SwitchImage on
 * the same object, which cross-fades between a front and a back UITexture. Awake fetches that
 * controller and hands it any textures set in the inspector, so Awake must have run before any
 * switch call. method_SetImages replaces the texture list later.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundTool : MonoBehaviour
{
	static BackgroundTool gInstance;
	public static BackgroundTool ins
	{
		get
		{
			if (gInstance == null)
			{
				gInstance = Method.GetInstance<BackgroundTool>(true);
			}
			return gInstance;
		}
	}

	public GameObject Panel;
	public UITexture UITexture_BGFront;
	public UITexture UITexture_BGBack;

	protected Controller_SwitchImage SwitchImageScript;
	public List<Texture2D> Texture_BGImages = new List<Texture2D>();

	/// <summary>
	/// 控制面板的開啟/關閉
	/// </summary>
	public virtual void SetActive(bool display)
	{
		if (Panel)
		{
			Panel.SetActive(display);
		}
	}

	/// <summary>
	/// 更換成相同檔名的背景(靜態)
	/// </summary>
	public virtual void method_SetBG(string filterName)
	{
		// No duration or rate is passed, so the controller makes one switch to the first matching
		// texture at once, with no fade.
		SwitchImageScript.method_DoSwitch(filterName);
	}

	/// <summary>
	/// 更換成相同檔名的背景(動態更換)
	/// </summary>
	public virtual void method_SetDynamicBG(string filterName)
	{
		// Defaults to a 2-second fade, repeated every 10 seconds.
		method_SetDynamicBG(filterName, 2, 10);
	}

	/// <summary>
	/// 更換成相同檔名的背景(動態更換)
	/// </summary>
	public virtual void method_SetDynamicBG(string filterName, float switchDuration, float switchRate)
	{
		SwitchImageScript.method_DoSwitch(filterName, switchDuration, switchRate);
	}

	public virtual void method_SetImages(List<Texture2D> images)
	{
		Texture_BGImages.Clear();
		for (int i = 0, imax = images.Count; i < imax; i++)
		{
			Texture_BGImages.Add(images[i]);
		}
		SwitchImageScript.method_SetImages(UITexture_BGFront, UITexture_BGBack, Texture_BGImages.ToArray());
	}

	// 當物體(包含prefab)被載入時呼叫
	protected virtual void Awake()
	{
		if (SwitchImageScript == null)
		{
			SwitchImageScript = Method.GetComponent<Controller_SwitchImage>(gameObject);
		}
		if (Texture_BGImages.Count > 0)
		{
			SwitchImageScript.method_SetImages(UITexture_BGFront, UITexture_BGBack, Texture_BGImages.ToArray());
		}
	}
}
