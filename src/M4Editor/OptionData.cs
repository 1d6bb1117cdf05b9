/*
 * The base class gives every option a display name for OptionNode to use. The generic form adds
 * the enum, content editor and child node; a null node marks a leaf.
 */
using UnityEngine;

namespace M4Editor
{
	[System.Serializable]
	public abstract class OptionData
	{
		[Header("選項名稱")]
		public string optionName;
	}

	[System.Serializable]
	public abstract class OptionData<EnumType, ContentEditor, Node> : OptionData
	{
		[Header("選項Enum")]
		public EnumType optionEnum;
		[Header("選項內容")]
		public ContentEditor contentEditor;
		[Header("下一筆選單")]
		public Node optionNode;
	}
}
