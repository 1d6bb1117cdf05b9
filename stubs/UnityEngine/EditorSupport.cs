// Stand-in of the Unity engine: the gradient keys and the trigger query option that the runtime editor's code calls.
using System.Linq;

namespace UnityEngine
{
    public struct GradientColorKey { public Color color; public float time; }
    public struct GradientAlphaKey { public float alpha; public float time; }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
}
