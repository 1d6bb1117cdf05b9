/*
 * Callback that takes a target object, a value, a float t and a completion flag.
 */
namespace Battlehub.Utils
{
	public delegate void AnimationCallback<TObj, TValue>(TObj obj, TValue value, float t, bool completed);
}
