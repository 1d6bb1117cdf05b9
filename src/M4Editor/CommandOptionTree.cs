/*
 * Option tree created from the asset menu for commands, whose path table maps each M4CmdType to
 * its menu indexes.
 */
using UnityEngine;

namespace M4Editor
{
	[CreateAssetMenu(menuName = "DataSetting/OptionTree/M4CommandOptionTree")]
	public class CommandOptionTree : OptionTree<M4CmdType, CommandOptionNode, CommandOptionData, CommandOptionPath, CommandContentEditor, CommandOptionEditor>
	{
	}
}
