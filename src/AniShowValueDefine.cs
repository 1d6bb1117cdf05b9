/*
 * Lists the alpha and scale animation types the animation tool selects by name, plus a
 * serializable setting that says whether, on which transform and for how long an object plays a
 * scale animation.
 */
using System;
using UnityEngine;

/// <summary>
/// 放置在AnimationShowValueTool使用的定義
/// </summary>
public class AniShowValueDefine
{
	/// <summary>
	/// AnimationShowValueTool裡面的Alpha動畫在此列舉。
	/// 請把副檔名.anim定義在Project Util/AnimationVaslueCtrller/PoolObj/
	/// </summary>
	public enum AlphaType
	{
		BattleText ,
	}

	/// <summary>
	/// AnimationShowValueTool裡面的Scale動畫在此列舉。
	/// 請把副檔名.anim定義在Project Util/AnimationVaslueCtrller/PoolObj/
	/// </summary>
	public enum ScaleType
	{
		/// <summary>
		/// The tool prefixes each member name to form the clip name, so renaming a member changes
		/// which clip is played.
		/// </summary>
		CriticalBattleText,
		PopUp,
		PopBack,
		TipPopUp,
	}
}

[Serializable]
public class AniShowUIScaleDefine
{
	public bool Execute = false;

	public Transform Target = null;

	public float ShowDuration = 1;

	public AniShowValueDefine.ScaleType ScaleType = AniShowValueDefine.ScaleType.TipPopUp;

}
