/*
 * Enums that control how tweens and animations play; Direction and DisableCondition use -1, 0 and
 * 1, so reverse, neutral and forward share their signs.
 */
namespace AnimationOrTween
{
	[DoNotObfuscateNGUI]
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}

	[DoNotObfuscateNGUI]
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1
	}

	[DoNotObfuscateNGUI]
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState
	}
}
