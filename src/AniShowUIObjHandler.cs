/*
 * On enable, if the setting is switched on, plays the chosen scale animation and copies each
 * sampled scale onto the target transform.
 */
using UnityEngine;

public class AniShowUIObjHandler : MonoBehaviour
{
	public AniShowUIScaleDefine OnEnableScaleSetting;

	void OnEnable()
	{
		if(OnEnableScaleSetting.Execute)
		{
			AnimationShowValueTool.ins.ToGetScaleValue(OnEnableScaleSetting.ScaleType, OnEnableScaleSetting.ShowDuration, result =>
			{
				OnEnableScaleSetting.Target.localScale = result;
			});
		}
	}
}
