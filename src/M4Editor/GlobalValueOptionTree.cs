/*
 * Option tree created from the asset menu for global values, whose path table maps each
 * M4GlobalValueType to its menu indexes.
 */
using UnityEngine;

namespace M4Editor
{
	[CreateAssetMenu(menuName = "DataSetting/OptionTree/GlobalValueOptionTree")]
	public class GlobalValueOptionTree : OptionTree<M4GlobalValueType, GlobalValueOptionNode, GlobalValueOptionData, GlobalValueOptionPath, GlobalValueContentEditor, GlobalValueOptionEditor>
	{
	}
}
