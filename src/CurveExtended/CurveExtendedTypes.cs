/*
 * Choices of tangent side and tangent mode for keyframes on extended animation curves.
 */
namespace CurveExtended
{
	public enum TangentDirection
	{
		Left,
		Right
	}

	public enum TangentMode
	{
		Editable,
		Smooth,
		Linear,
		Stepped
	}
}
