/*
 * Binds global value options to M4GlobalValueType, GlobalValueContentEditor and
 * GlobalValueOptionNode; GlobalValueOptionPath maps each type to a menu index path.
 */
using RotaryHeart.Lib.SerializableDictionary;
using UnityEngine;

namespace M4Editor
{
	[System.Serializable]
	public class GlobalValueOptionData : OptionData<M4GlobalValueType, GlobalValueContentEditor, GlobalValueOptionNode>
	{
	}

	[System.Serializable]
	public class GlobalValueOptionPath : SerializableDictionaryBase<M4GlobalValueType, IntList> {}
}
