// Stand-in of the Unity engine: the members that the runtime editor's code (issue 5) calls.
using System.Linq;

namespace UnityEngine
{
    public struct GradientColorKey { public Color color; public float time; }
    public struct GradientAlphaKey { public float alpha; public float time; }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
}
