/*
 * Kinds of shader property; a default value of this type is Color.
 */
namespace Battlehub.RTSaveLoad
{
	public enum RTShaderPropertyType
	{
		Color,
		Vector,
		Float,
		Range,
		TexEnv,
		Unknown,
		Procedural
	}
}
