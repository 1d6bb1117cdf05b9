/*
 * Binds condition options to M4ConditionType, ConditionContentEditor and ConditionOptionNode;
 * ConditionOptionPath maps each condition to a menu index path.
 */
using RotaryHeart.Lib.SerializableDictionary;
using UnityEngine;

namespace M4Editor
{
	[System.Serializable]
	public class ConditionOptionData : OptionData<M4ConditionType, ConditionContentEditor, ConditionOptionNode>
	{
	}

	[System.Serializable]
	public class ConditionOptionPath : SerializableDictionaryBase<M4ConditionType, IntList> {}
}
