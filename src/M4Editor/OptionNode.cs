/*
 * One menu level stored as an asset: a title and its option list. OptionNames builds a new list
 * each call in the same order, so index i names options[i].
 */
using RotaryHeart.Lib.SerializableDictionary;
using UnityEngine;
using System.Collections.Generic;

namespace M4Editor
{
	public abstract class OptionNode<Data> : ScriptableObject where Data : OptionData
	{
		[Header("項目名稱")]
		public string menuName;
		[Header("選單")]
		public List<Data> options;

		public List<string> OptionNames
		{
			get
			{
				List<string> names = new List<string>();
				foreach (var item in options)
				{
					names.Add(item.optionName);
				}
				return names;
			}
		}
	}
}
