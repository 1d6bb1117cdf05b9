/*
 * Builds and queries a reverse index from each option enum to the list indexes that reach it from
 * root. CreateOptionPath fills optionPath by walking the node graph depth-first through FindNext.
 * GetM4ConditionPath builds that table on first use and returns a copy of a stored path. IntList
 * wraps the index list so it can serve as a serialized dictionary value.
 */
using RotaryHeart.Lib.SerializableDictionary;
using System;
using UnityEngine;
using System.Collections.Generic;

namespace M4Editor
{
	[Serializable]
	public struct IntList
	{
		public List<int> list;

		public IntList(List<int> list)
		{
			this.list = list;
		}
	}

	public abstract class OptionTree : ScriptableObject
	{
		public abstract void CreateOptionPath();
	}

	public abstract class OptionTree<
		EnumType,
		Node, 
		Data, 
		Path, 
		ContentEditor, 
		OptionEditor> : OptionTree
		where Node : OptionNode<Data>
		where Data : OptionData<EnumType, ContentEditor, Node>, new()
		where Path : SerializableDictionaryBase<EnumType, IntList>, new()
		where ContentEditor : BaseContentEditor
	{
		[Header("下拉選單Prefab")]
		public OptionEditor optionEditor;
		[SerializeField, Header("M4事件條件選項樹")]
		private Node root;
		public Node Root
		{
			get { return root; }
		}
		[Header("反向查找選項")]
		public Path optionPath;

		public override void CreateOptionPath()
		{
			Debug.Log("create " + name + "Path");
			optionPath = new Path();
			Data rootData = new Data();
			// Wrapping root in a blank Data lets FindNext treat it like any option; if root is
			// null, this wrapper is itself a leaf, stored under the enum's default value with an
			// empty path.
			rootData.optionNode = root;
			FindNext(rootData, new List<int>(), optionPath);
		}

		protected void FindNext(Data optionData, List<int> optionIndex, Path leafToRoot)
		{
			if(optionData.optionNode != null)
			{
				for (int i = 0; i < optionData.optionNode.options.Count; i++)
				{
					// Each branch gets its own copy, so siblings don't append to a shared list. A
					// leaf at root.options[1].optionNode.options[2] is stored as [1, 2].
					var deepCopied = new List<int>(optionIndex);
					deepCopied.Add(i);
					FindNext(optionData.optionNode.options[i], deepCopied, leafToRoot);
				}
			}
			else
			{
				try
				{
					// Add throws when an enum appears twice; the rethrown message names that enum
					// and its path, such as [1][2].
					leafToRoot.Add(optionData.optionEnum, new IntList(optionIndex));
				}
				catch (ArgumentException ae)
				{
					string path = "";
					foreach (var index in optionIndex)
					{
						path += string.Format("[{0}]", index.ToString());
					}
					throw new ArgumentException("key is repeat : " + optionData.optionEnum.ToString() + " , Path : " + path + "\n" + ae.Message);
				}
			}
		}
		

		public List<int> GetM4ConditionPath(EnumType select)
		{
			if(optionPath == null)
				CreateOptionPath();

			// The stored list is copied, so callers can change the result without altering the
			// table.
			if(optionPath.ContainsKey(select))
				return new List<int>( optionPath[select].list );
			
			// An enum not found in the tree falls back to [0], the first top-level option.
			return new List<int>{ 0 };
		}
	}
}
