/*
 * Offers the bulk widget updates as virtual instance methods on a MonoBehaviour, so subclasses on
 * UI objects can call or override them. Each method loops over the given list, skips null or
 * destroyed entries and applies the same value to every widget.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIMultiUIMethodBase : MonoBehaviour
{
	public virtual void UpdateUILabels(List<UILabel> target, string text)
	{
		for (int i = 0, imax = target.Count; i < imax; i++)
		{
			if (target[i])
			{
				target[i].text = text;
			}
		}
	}

	public virtual void UpdateUILabelsColor(List<UILabel> target, Color color)
	{
		for (int i = 0, imax = target.Count; i < imax; i++)
		{
			if (target[i])
			{
				target[i].color = color;
			}
		}
	}

	public virtual void UpdateUISprites(List<UISprite> target, string spriteName, bool fitImage = false)
	{
		for (int i = 0, imax = target.Count; i < imax; i++)
		{
			if (target[i])
			{
				target[i].spriteName = spriteName;
				// With fitImage set, each sprite is resized to the new sprite's native size after
				// the name change.
				if (fitImage)
				{
					target[i].MakePixelPerfect();
				}
			}
		}
	}

	public virtual void UpdateUISliders(List<UISlider> target, float sValue)
	{
		for (int i = 0, imax = target.Count; i < imax; i++)
		{
			if (target[i])
			{
				target[i].value = sValue;
			}
		}
	}

	public virtual void UpdateUITextures(List<UITexture> target, Texture2D mainTexture, bool fitImage = false)
	{
		for (int i = 0, imax = target.Count; i < imax; i++)
		{
			if (target[i])
			{
				target[i].mainTexture = mainTexture;
				if (fitImage)
				{
					target[i].MakePixelPerfect();
				}
			}
		}
	}

	public virtual void UpdateUISpritesFillAmount(List<UISprite> target, float sValue)
	{
		for (int i = 0, imax = target.Count; i < imax; i++)
		{
			if (target[i])
			{
				target[i].fillAmount = sValue;
			}
		}
	}

}
