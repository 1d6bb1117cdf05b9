/*
 * An asset created from the editor menu, holding one menu level of global value options.
 */
using UnityEngine;

namespace M4Editor
{
	[CreateAssetMenu(menuName = "DataSetting/OptionNode/GlobalValueOptionNode")]
	public class GlobalValueOptionNode : OptionNode<GlobalValueOptionData>
	{
	}
}
