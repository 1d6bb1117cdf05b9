/*
 * Binds command options to M4CmdType, CommandContentEditor and CommandOptionNode;
 * CommandOptionPath maps each command to a menu index path.
 */
using RotaryHeart.Lib.SerializableDictionary;
using UnityEngine;

namespace M4Editor
{
	[System.Serializable]
	public class CommandOptionData : OptionData<M4CmdType, CommandContentEditor, CommandOptionNode>
	{
	}

	[System.Serializable]
	public class CommandOptionPath : SerializableDictionaryBase<M4CmdType, IntList> {}
}
