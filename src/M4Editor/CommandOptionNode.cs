/*
 * An asset created from the editor menu, holding one menu level of command options.
 */
using UnityEngine;

namespace M4Editor
{
	[CreateAssetMenu(menuName = "DataSetting/OptionNode/M4CommandOptionNode")]
	public class CommandOptionNode : OptionNode<CommandOptionData>
	{
	}
}
