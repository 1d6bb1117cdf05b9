/*
 * An asset created from the editor menu, holding one menu level of condition options.
 */
using UnityEngine;

namespace M4Editor
{
	[CreateAssetMenu(menuName = "DataSetting/OptionNode/M4ConditionOptionNode")]
	public class ConditionOptionNode : OptionNode<ConditionOptionData>
	{
	}
}
