/*
 * Option tree created from the asset menu for conditions, whose path table maps each
 * M4ConditionType to its menu indexes.
 */
using UnityEngine;

namespace M4Editor
{
	[CreateAssetMenu(menuName = "DataSetting/OptionTree/M4ConditionOptionTree")]
	public class ConditionOptionTree : OptionTree<M4ConditionType, ConditionOptionNode, ConditionOptionData, ConditionOptionPath, ConditionContentEditor, ConditionOptionEditor>
	{
	}
}
