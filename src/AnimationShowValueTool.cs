using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 因為需要補間方式或是S型效果，所以使用 AnimationCurve。
/// 這是用 AnimationCurve 播放動畫的工具。
/// 然後在 StartCoroutine(GetAlphaValue) 播放動畫的時候，會需要用 AnimationCurve.Evaluate 取得動畫結果。
/// 最後再將動畫結果 傳到要使用該動畫的 callback ， 以取得數值。
/// </summary>
public class AnimationShowValueTool : ObjectPoolBase
{
	#region ＩＮＳＴＡＮＣＥ

	private static AnimationShowValueTool gInstance = null;

	/// <summary>
	/// Created through Method.GetInstance on first access, then cached.
	/// </summary>
	public static AnimationShowValueTool ins
	{
		get
		{
			if (gInstance == null)
			{
				gInstance = Method.GetInstance<AnimationShowValueTool>(true);
			}
			return gInstance;
		}
	}
	#endregion

	#region ＰＲＯＰＥＲＴＹ

	/// <summary>
	/// Incremented before each request; the new value is returned and names that request's
	/// coroutine key.
	/// </summary>
	int UniqueIndex = 0;

	#endregion

	#region ＰＲＩＶＡＴＥ　ＭＥＴＨＯＤ

	string GetExeKey(int index)
	{
		// StopTargetCoroutine rebuilds the key from the same id, so both sides must go through
		// this method.
		return Method.CombineString("AnimationShowValueTool_", index);
	}

	#endregion

	#region ＰＵＢＬＩＣ　ＭＥＴＨＯＤ

	/// <summary>
	/// 使用 AnimationCurve 設定 Alpha 的動點效果。
	/// </summary>
	/// <param name="type">AlphaType 類別(PL : BattleText)</param>
	/// <param name="duration">持續時間</param>
	/// <param name="result">將結果數值輸出</param>
	public int ToGetAlphaValue(AniShowValueDefine.AlphaType type, float duration, System.Action<float> result)
	{
		// Alpha starts from 0 when no default is given.
		return ToGetAlphaValue(type, duration, 0, result);
	}

	/// <summary>
	/// 使用 AnimationCurve 設定 Alpha 的動點效果。
	/// </summary>
	/// <param name="type">AlphaType 類別(PL : BattleText)</param>
	/// <param name="duration">持續時間</param>
	/// <param name="defaultValue">Alpha預設值</param>
	/// <param name="result">將結果數值輸出</param>
	public int ToGetAlphaValue(AniShowValueDefine.AlphaType type, float duration, float defaultValue, System.Action<float> result)
	{
		UniqueIndex ++;

		ExeMethod.ExeByAssignKey(GetExeKey(UniqueIndex), GetAlphaValue(type, duration, defaultValue, result));

		return UniqueIndex;
	}

	/// <summary>
	/// 使用 AnimationCurve 設定 Alpha 的動點效果
	/// </summary>
	/// <param name="type"></param>
	/// <param name="duration"></param>
	/// <param name="defaultValue"></param>
	/// <param name="result"></param>
	/// <returns></returns>
	public IEnumerator GetAlphaValue(AniShowValueDefine.AlphaType type, float duration, float defaultValue, System.Action<float> result, System.Action<int> idCallBack = null)
	{
		// Reports UniqueIndex as it stands when the coroutine first runs, not a value captured per
		// request.
		if(idCallBack != null)
		{
			idCallBack(UniqueIndex);
		}
		
		//取得池物件腳本
		var getMono = GetPoolObjScript(SelfObj.transform) as AnimationShowValueCtrller;

		float getTimer = 0;

		getMono.PoolCtrller = this;
		// Clip name is "Alpha_" plus the enum name, e.g. "Alpha_BattleText".
		getMono.PlayAnimation("Alpha_" + type.ToString(), duration);

		yield return 1;//因為系統物件都會在一幀後才會啟用 A Part

		// Under 0.03 s the default value and per-frame samples are skipped; only the final value
		// is reported, after three frames.
		if(duration < 0.03f)
		{
			yield return 1;//A part
			yield return 1;//B part
		}
		else
		{
			//開始Alpha值 = 輸入值
			result(defaultValue);

			//+1 确保设置defaultValue不被Update时的值盖掉 A Part
			yield return 1;//A part
			yield return 1;//B part

			// Runs on scaled time, so with a timeScale of 0 the timer never advances and sampling
			// continues.
			while (getTimer < duration )
			{
				getTimer += Time.deltaTime;

				//依照目前時間，取得Alpha值
				result(getMono.Alpha);

				yield return 1;//B part
			}
		}

		//把Alpha的值再設為最終值
		result(getMono.Alpha);
	}


	/// <summary>
	/// 使用 AnimationCurve 設定 Scale 的動點效果。
	/// </summary>
	/// <param name="type">ScaleType 類別(PL : BattleText)</param>
	/// <param name="duration">持續時間</param>
	/// <param name="result">將結果數值輸出</param>
	public int ToGetScaleValue(AniShowValueDefine.ScaleType type, float duration, System.Action<Vector3> result)
	{
		// Scale starts from Vector3.zero when no default is given.
		return ToGetScaleValue(type, duration, Vector3.zero, result);
	}

	/// <summary>
	/// 使用 AnimationCurve 設定 Scale 的動點效果。
	/// </summary>
	/// <param name="type">ScaleType 類別(PL : BattleText)</param>
	/// <param name="duration">持續時間</param>
	/// <param name="defaultValue">Scale預設值</param>
	/// <param name="result">將結果數值輸出</param>
	public int ToGetScaleValue(AniShowValueDefine.ScaleType type, float duration, Vector3 defaultValue, System.Action<Vector3> result)
	{
		UniqueIndex++;

		ExeMethod.ExeByAssignKey(GetExeKey(UniqueIndex), GetScaleValue(type, duration, defaultValue, result));

		return UniqueIndex;
	}

	/// <summary>
	/// 使用 AnimationCurve 設定 Scale 的動點效果。
	/// </summary>
	/// <param name="type"></param>
	/// <param name="duration"></param>
	/// <param name="defaultValue"></param>
	/// <param name="result"></param>
	/// <returns></returns>
	public IEnumerator GetScaleValue(AniShowValueDefine.ScaleType type, float duration, Vector3 defaultValue, System.Action<Vector3> result, System.Action<int> idCallBack = null)
	{
		if (idCallBack != null)
		{
			idCallBack(UniqueIndex);
		}

		//取得池物件腳本
		var getMono = GetPoolObjScript(SelfObj.transform) as AnimationShowValueCtrller;

		float getTimer = 0;

		getMono.PoolCtrller = this;
		getMono.PlayAnimation("Scale_" + type.ToString(), duration);

		// Unlike the alpha version there is no leading frame wait, so the short path waits two
		// frames, not three.
		if (duration < 0.03f)
		{
			yield return 1;//A part
			yield return 1;//B part
		}
		else
		{
			//开始Scale值 = 输入值 !!非常注意程序执行顺序!!
			result(defaultValue);

			//+1 确保设置defaultValue不被Update时的值盖掉 A Part
			yield return 1;//A part
			yield return 1;//B part

			// Reads the pooled object's own localScale each frame and hands it to result.
			while (getTimer < duration)
			{
				getTimer += Time.deltaTime;

				//依照目前时间，取得Scale值
				result(getMono.transform.localScale);

				yield return 1;//D part
			}
		}

		//把Scale的值再设为最终值
		result(getMono.transform.localScale);
		getMono.transform.localScale = Vector3.one;//因為 AnimationShowValueCtrller 有被共用性質，所以都會強制歸零還原，以確保下一個能正常使用
	}

	/// <summary>
	/// 停止coroutine
	/// </summary>
	public void StopTargetCoroutine(int uniqueID)
	{
		// Takes the id returned by ToGetAlphaValue or ToGetScaleValue.
		ExeMethod.Stop(GetExeKey(uniqueID));
	}
	#endregion
}
