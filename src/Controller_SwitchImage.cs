/*
 * Cross-fades between images on a pair of NGUI widgets: UISprites by sprite name, or UITextures by
 * texture. method_SetImages picks the mode and the source list, and it must be called before any
 * switch. method_DoSwitch then filters that list by substring into a working list, and either runs
 * DoSwitch at once or schedules it through Invoke or InvokeRepeating. Each DoSwitch sets the back
 * widget to the current entry and fades the front widget out. It then copies the entry to the
 * front, restores the front's alpha and advances ImageIndex with wrap-around.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Controller_SwitchImage : MonoBehaviour {
	UITexture UITexture_Front;
	UITexture UITexture_Back;
	List<string> List_SpriteName = new List<string>();
	string[] SpriteNameList;
	UISprite UISprite_Front;
	UISprite UISprite_Back;
	List<Texture2D> List_SwitchTexture = new List<Texture2D>();
	Texture2D[] SwitchTextureList;

	float SwitchDuration = 1f;
	float SwitchRate;
	/// <summary>
	/// Fade target is white with zero alpha, so the front widget becomes fully transparent and
	/// shows the back one.
	/// </summary>
	Color ToColor = new Color(1, 1, 1, 0);
	WaitForSeconds WaitDuration;

	bool UseSprite;

	int index;
	int ImageIndex
	{
		get { return index; }
		set
		{
			// Negative values become 0; there is no upper clamp here, because the Finish methods
			// wrap the index instead.
			index = (value < 0) ? 0 : value;
		}
	}

	public void method_SetImages(UISprite uiSprite_Front, UISprite uiSprite_Back, string[] switchList)
	{
		UseSprite = true;
		UISprite_Front = uiSprite_Front;
		UISprite_Back = uiSprite_Back;
		SpriteNameList = switchList;
	}

	public void method_SetImages(UITexture uiTexture_Front, UITexture uiTexture_Back, Texture2D[] switchTextureList)
	{
		UseSprite = false;
		UITexture_Front = uiTexture_Front;
		UITexture_Back = uiTexture_Back;
		SwitchTextureList = switchTextureList;
	}

	public void method_DoSwitch(string filterName)
	{
		method_DoSwitch(0, filterName, 0, 0, 0);
	}

	public void method_DoSwitch(string filterName, float switchDuration)
	{
		method_DoSwitch(0, filterName, switchDuration, 0, 0);
	}

	public void method_DoSwitch(string filterName, float switchDuration, float switchRate)
	{
		method_DoSwitch(0, filterName, switchDuration, switchRate, 0);
	}

	public void method_DoSwitch(int imageIndex)
	{
		method_DoSwitch(imageIndex, "", 0, 0, 0);
	}

	public void method_DoSwitch(int imageIndex, string filterName)
	{
		method_DoSwitch(imageIndex, filterName, 0, 0, 0);
	}

	public void method_DoSwitch(int imageIndex, string filterName, float switchDuration)
	{
		method_DoSwitch(imageIndex, filterName, switchDuration, 0, 0);
	}

	public void method_DoSwitch(int imageIndex, string filterName, float switchDuration, float switchRate)
	{
		method_DoSwitch(imageIndex, filterName, switchDuration, switchRate, 0);
	}

	/// <summary>
	/// (1)將符合filterName的Sprite名字或是圖片名字存至List_SpriteName/List_SwitchTexture
	/// (2)依據SwitchDuration(切換動畫時間)與SwitchRate(切換頻率)在List_SpriteName/List_SwitchTexture切換
	/// (SwitchRate如果等於0，那麼List_SpriteName/List_SwitchTexture只會暫時切換成第一張)
	/// </summary>
	/// <param name="filterName">用來過濾名字的字串</param>
	/// <param name="switchDuration">切換動畫時間</param>
	/// <param name="switchRate">切換頻率(0表示List_SpriteName/List_SwitchTexture會暫時切換成第一張)</param>
	public void method_DoSwitch(int imageIndex, string filterName, float switchDuration, float switchRate, float delayDuration)
	{
		// Cancels any earlier one-shot or repeating DoSwitch on this component, so a new call
		// replaces the previous schedule instead of running beside it.
		CancelInvoke();
		SwitchDuration = (switchDuration < 0) ? 0 : switchDuration;
		SwitchRate = (switchRate < 0) ? 0 : switchRate;
		ImageIndex = imageIndex;
		delayDuration = (delayDuration < 0) ? 0 : delayDuration;
		// The repeat interval must exceed the fade time or a new fade would start mid-fade; e.g.
		// duration 2, rate 1 becomes rate 2.1. With rate 0 this is skipped and a single switch
		// happens, whatever the duration.
		if (SwitchRate > 0 && SwitchDuration > SwitchRate)
		{
			SwitchRate = SwitchDuration + 0.1f;
		}
		// Built once per call and reused by every repeat of SwitchImage, so each wait matches this
		// call's duration.
		WaitDuration = new WaitForSeconds(SwitchDuration);
		// The working list is rebuilt on each call, so ImageIndex counts within the filtered
		// entries, not the full source list.
		Filter(filterName);
		if (SwitchRate == 0)
		{
			if (delayDuration == 0)
			{
				DoSwitch();
			}
			else
			{
				Invoke("DoSwitch", delayDuration);
			}
		}
		else
			InvokeRepeating("DoSwitch", delayDuration, SwitchRate);
	}

	void Filter(string filterName)
	{
		if (UseSprite)
		{
			List_SpriteName.Clear();
			// A null or empty filter keeps every entry; otherwise an entry is kept when its name
			// contains the filter, e.g. "night" keeps "bg_night" but not "bg_day".
			if (string.IsNullOrEmpty(filterName))
			{
				for (int i = 0, imax = SpriteNameList.Length; i < imax; i++)
				{
					List_SpriteName.Add(SpriteNameList[i]);
				}
			}
			else
			{
				for (int i = 0, imax = SpriteNameList.Length; i < imax; i++)
				{
					if (SpriteNameList[i].Contains(filterName))
					{
						List_SpriteName.Add(SpriteNameList[i]);
					}
				}
			}
		}
		else
		{
			List_SwitchTexture.Clear();
			if (string.IsNullOrEmpty(filterName))
			{
				for (int i = 0, imax = SwitchTextureList.Length; i < imax; i++)
				{
					List_SwitchTexture.Add(SwitchTextureList[i]);
				}
			}
			else
			{
				for (int i = 0, imax = SwitchTextureList.Length; i < imax; i++)
				{
					if (SwitchTextureList[i].name.Contains(filterName))
					{
						List_SwitchTexture.Add(SwitchTextureList[i]);
					}
				}
			}
		}
	}

	void DoSwitch()
	{
		if (UseSprite)
		{
			// Nothing matched the filter, so the widgets are left unchanged.
			if (List_SpriteName.Count == 0)
			{
				return;
			}
			else if (SwitchDuration == 0)
			{
				// With zero duration there is no fade; the entry goes straight to the front
				// widget.
				Finish_UISprite();
				return;
			}
		}
		else
		{
			if (List_SwitchTexture.Count == 0)
			{
				return;
			}
			else if (SwitchDuration == 0)
			{
				Finish_UITexture();
				return;
			}
		}
		StartCoroutine(SwitchImage());
	}

	IEnumerator SwitchImage()
	{
		if (UseSprite)
		{
			//1.將備用圖疊至右層
			UISprite_Back.spriteName = List_SpriteName[ImageIndex];
			//2.左層圖淡出
			NGUIMethod.FadeGameObjectColor(UISprite_Front.gameObject, UITweener.Method.EaseInOut, SwitchDuration, Color.white, ToColor);
		}
		else
		{
			//1.將備用圖疊至右層
			UITexture_Back.mainTexture = List_SwitchTexture[ImageIndex];
			//2.左層圖淡出
			NGUIMethod.FadeGameObjectColor(UITexture_Front.gameObject, UITweener.Method.EaseInOut, SwitchDuration, Color.white, ToColor);
		}
		//3.切換完畢前，先停－切換動畫秒數
		yield return WaitDuration;
		if (UseSprite)
		{
			// The fade tween is removed from the front widget before Finish sets its alpha back to
			// 1.
			NGUIMethod.RemoveTween(UISprite_Front.gameObject);
			Finish_UISprite();
		}
		else
		{
			NGUIMethod.RemoveTween(UITexture_Front.gameObject);
			Finish_UITexture();
		}
	}

	void Finish_UISprite()
	{
		//4.左層換成右層圖示
		UISprite_Front.spriteName = List_SpriteName[ImageIndex];
		//5.發覺左層的不透明度沒恢復，恢復到不透明
		UISprite_Front.alpha = 1;
		//6檢查是否要播放下一張
		ImageIndex++;
		// Wraps to the start, e.g. with 3 entries index 2 becomes 3 and then 0, so repeated
		// switches cycle through the list.
		if (ImageIndex >= List_SpriteName.Count)
		{
			ImageIndex = 0;
		}
	}

	void Finish_UITexture()
	{
		//4.左層換成右層圖示
		UITexture_Front.mainTexture = List_SwitchTexture[ImageIndex];
		//5.發覺左層的不透明度沒恢復，恢復到不透明
		UITexture_Front.alpha = 1;
		//6檢查是否要播放下一張
		ImageIndex++;
		if (ImageIndex >= List_SwitchTexture.Count)
		{
			ImageIndex = 0;
		}
	}
}
