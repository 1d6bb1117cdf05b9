/*
 * A pooled object that plays one named clip stretched to a requested duration and then returns
 * itself to its pool. The alpha tool reads its Alpha field while the clip runs. Recycling stops
 * the clip and clears the state.
 */
using UnityEngine;

public class AnimationShowValueCtrller : PoolElementBase
{
	#region ＰＵＢＬＩＣ　ＭＥＴＨＯＤ

	public void PlayAnimation(string aniName , float duration)
	{
		// Further calls are ignored until recycling clears the flag.
		if (IsPlaying) { return; }

		IsPlaying = true;

		if (Player)
		{
			if(duration > 0)
			{
				// Dividing the clip length by the duration makes the clip end on time; for
				// example, a 2 s clip with a 0.5 s duration plays at speed 4.
				Player[aniName].speed = Player[aniName].length / duration;
				Player.Play(aniName);
			}
			else
			{
				Method.PlayLastFrameAnimation(Player, aniName);
			}
		}

		// Recycles 0.1 s after the duration, even when the duration is zero or negative.
		ExeMethod.DelayAction(duration + 0.1f, () =>
		{
			PoolCtrller.RecycleObj(this);
		});
	}
	#endregion

	#region ＰＲＯＰＥＲＴＹ

	public Animation Player = null;

	public float Alpha = 0;

	bool IsPlaying = false;

	#endregion

	#region ＯＶＥＲＲＩＤＥ　ＭＥＴＨＯＤ

	public override void OnGenerateObj(System.Action<PoolElementBase> onClickEvent)
	{
		base.OnGenerateObj(onClickEvent);

		if(Player == null)
		{
			Player = Method.GetComponent<Animation>(gameObject);
		}
	}

	public override void OnRecycleObj()
	{
		if(Player)
		{
			Player.Stop();
		}

		Alpha = 0;
		IsPlaying = false;
	}

	#endregion
}
