/*
 * Reflection and serialization helpers added as extension methods: a full copy through
 * BinaryFormatter, a field-by-field copy, and access to non-public instance fields, properties and
 * methods looked up by name. The reflection helpers search with NonPublic | Instance, cast the
 * result to the caller's T, and do not check the lookup, so a wrong name surfaces as a
 * NullReferenceException.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;


public static class ExtensionMethods
{

    //Deep Clone
    public static T DeepClone<T>(this T a)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // Every object reachable from a must be of a [Serializable] type, or Serialize throws.
            formatter.Serialize(stream, a);
            // Rewinds the stream after writing; without this, Deserialize would start reading at
            // the end and fail.
            stream.Position = 0;
            return (T)formatter.Deserialize(stream);
        }
    }

    //Info Clone
    public static void Clone<T>(this T self, T source)
    {
        // typeof(T) is the static type, so only public instance fields declared for it are copied,
        // as values or as shared references; properties are not copied.
        foreach (var info in typeof(T).GetFields())
        {
            info.SetValue(self, info.GetValue(source));
        }
    }

    //Get any Private field values of object
    public static T GetPrivateField<T>(this object instance, string fieldname)
    {
        BindingFlags flag = BindingFlags.NonPublic | BindingFlags.Instance;
        FieldInfo field = instance.GetType().GetField(fieldname, flag);
        return (T)field.GetValue(instance);
    }

    //Get any Private property values of object
    public static T GetPrivateProperty<T>(this object instance, string propertyname)
    {
        BindingFlags flag = BindingFlags.NonPublic | BindingFlags.Instance;
        PropertyInfo field = instance.GetType().GetProperty(
        propertyname, flag);
        return (T)field.GetValue(instance, null);
    }

    //Set any Private field of object
    public static void SetPrivateField(this object instance,
    string fieldname, object value)
    {
        BindingFlags flag = BindingFlags.NonPublic | BindingFlags.Instance;
        FieldInfo field = instance.GetType().GetField(fieldname, flag);
        field.SetValue(instance, value);
    }

    //Set any Private property of object
    public static void SetPrivateProperty(this object instance, string propertyname, object value)
    {
        BindingFlags flag = BindingFlags.NonPublic | BindingFlags.Instance;
        PropertyInfo field = instance.GetType().GetProperty(propertyname, flag);
        field.SetValue(instance, value, null);
    }

    //Invoke any private method call
    public static T CallPrivateMethod<T>(this object instance, string name, params object[] param)
    {
        BindingFlags flag = BindingFlags.NonPublic | BindingFlags.Instance;
        // GetMethod by name alone throws AmbiguousMatchException when the method is overloaded; a
        // void method returns null, which casts only to a reference or nullable T.
        MethodInfo info = instance.GetType().GetMethod(name, flag);
        return (T)info.Invoke(instance, param);
    }
}
