/*
 * Enums for the runtime handles. Axis values are bits, so XY is X|Y (1|2 = 3) and YZ is 2|4 = 6.
 */
namespace Battlehub.RTHandles
{
	public enum BoxSelectionMethod
	{
		LooseFitting,
		BoundsCenter,
		TansformCenter
	}

	public enum RuntimeHandleAxis
	{
		None = 0,
		X = 1,
		Y = 2,
		Z = 4,
		XY = 3,
		XZ = 5,
		YZ = 6,
		Screen = 8,
		Free = 16,
		Snap = 32
	}

	public delegate void UnityEditorToolChanged();
}
