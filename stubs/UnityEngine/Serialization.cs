// Stand-in of the Unity engine: a new component's serialized fields of [Serializable] classes are created, as Unity's serializer does, so they are never null.
using System;
using System.Reflection;

namespace UnityEngine
{
    public partial class GameObject
    {
        static void CreateSerializedFields(object owner, int depth)
        {
            if (depth > 6) return;
            for (var t = owner.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var type = f.FieldType;
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (!type.IsClass || type.IsAbstract || !type.IsDefined(typeof(SerializableAttribute), false) || typeof(Object).IsAssignableFrom(type)) continue;
                    if (type.Namespace != null && type.Namespace.StartsWith("System") || type.GetConstructor(Type.EmptyTypes) == null || f.GetValue(owner) != null) continue;
                    var value = Activator.CreateInstance(type);
                    f.SetValue(owner, value);
                    CreateSerializedFields(value, depth + 1);
                }
        }
    }
}
