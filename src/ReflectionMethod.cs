/*
 * Converts loosely typed values, mostly strings, into typed data and writes them into objects
 * through reflection. GetType(string) resolves type names, and the element types of array and list
 * fields are recovered from type-name text. ConvertValueToRightTypeValue and SetFieldValue both
 * dispatch to the parse helpers inherited from ReflectionMethodBase: the first matches the target
 * type by its name, the second by the field's current value. Many failures come back as null or an
 * unchanged field rather than an exception, and some are logged through Debug.LogError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
public class ReflectionMethod : ReflectionMethodBase
{
    /// <summary>
    /// Fallback colours handed to the colour parsers; an empty input string produces these white
    /// values.
    /// </summary>
    private static Color DefaultColor = new Color(1f, 1f, 1f, 1f);
    private static Color32 DefaultColor32 = new Color32(255, 255, 255, 255);

    /// <summary>
    /// Public instance and static members; static members declared on base classes are left out
    /// because FlattenHierarchy is not set.
    /// </summary>
    const BindingFlags Flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

    /// <summary>
    /// Tries Type.GetType first, then loads the assembly named by the text before the first '.'.
    /// For example, "UnityEngine.Vector3" loads "UnityEngine" and searches it for the full name. A
    /// name without '.' makes Substring(0, -1) throw, and that exception, like any other here,
    /// turns into null.
    /// </summary>
    public static Type GetType(string typeName) {
        if (!string.IsNullOrEmpty(typeName))
        {
            try
            {
                Type type = Type.GetType(typeName);
                if (type == null)
                {
                    Assembly ass = Assembly.Load(typeName.Substring(0, typeName.IndexOf('.')));
                    if (ass != null)
                    {
                        type = ass.GetType(typeName);
                    }
                }
                return type;
            }
            catch (Exception)
            {
            }
        }


        return null;
    }

    /// <summary>
    /// Activator.CreateInstance needs a public parameterless constructor for reference types, and
    /// its exceptions are not caught here, unlike those from the type lookup.
    /// </summary>
    public static object CreateNewInstance(string typeName) {
        Type tp = GetType(typeName);
        if (tp != null)
        {
            return Activator.CreateInstance(tp);
        }

        return null;
    }

    public static object CreateNewInstance(Type type) {
        if (type != null)
        {
            return Activator.CreateInstance(type);
        }

        return null;
    }

    /// <summary>
    /// 创建新数组
    /// </summary>
    /// <param name="elementType">元素类型</param>
    /// <param name="values">参数列表</param>
    /// <returns>新创建的数组</returns>
    public static Array CreateNewArrayInstance(Type elementType, List<object> values) {
        if (values == null || elementType == null)
        {
            return null;
        }

        int valueCount = values.Count;
        Array outputArray = Array.CreateInstance(elementType, valueCount);
        try
        {
            // Each value goes through ConvertValueToRightTypeValue, which returns null for a
            // failed parse or a null entry. Storing null into a value-type array leaves that slot
            // at its default, so Int32 with {"1","x","3"} gives [1, 0, 3].
            for (int i = 0; i < valueCount; ++i)
            {
                outputArray.SetValue(ConvertValueToRightTypeValue(values[i], elementType), i);
            }
        }
        catch (Exception e)
        {
            // An exception ends the loop early, but the partly filled array is still returned.
            Debug.LogError("CreateNewArrayInstance Failure / elementType = " + elementType + " / elementType = " + elementType + "\n" + e);
        }
        return outputArray;
    }

    /// <summary>
    /// 创建新数组
    /// </summary>
    /// <param name="elementType">元素类型</param>
    /// <param name="values">参数列表</param>
    /// <returns>新创建的数组</returns>
    public static Array CreateNewArrayInstance(Type elementType, params object[] values) {
        if (values == null || elementType == null)
        {
            return null;
        }
        int valueCount = values.Length;
        Array outputArray = Array.CreateInstance(elementType, valueCount);
        try
        {
            for (int i = 0; i < valueCount; ++i)
            {
                // Null entries are skipped rather than converted, so their slots keep the element
                // type's default.
                if (values[i] != null)
                {
                    outputArray.SetValue(ConvertValueToRightTypeValue(values[i], elementType), i);
                }

            }
        }
        catch (Exception e)
        {
            Debug.LogError("CreateNewArrayInstance Failure / elementType = " + elementType + " / elementType = " + elementType + "\n" + e);
        }
        return outputArray;
    }


    /// <summary>
    /// 创建新列表
    /// </summary>
    /// <param name="elementType">元素类型</param>
    /// <param name="values">参数列表</param>
    /// <returns>新创建的LIST</returns>
    public static IList CreateNewListInstance(Type elementType, List<object> values) {
        if (values == null || elementType == null)
        {
            return null;
        }

        // Builds List<elementType> at run time, e.g. Int32 gives List<int>, and fills it through
        // the non-generic IList interface.
        Type listType = typeof(List<>).MakeGenericType(elementType);
        IList outputList = (IList)Activator.CreateInstance(listType);
        try
        {
            for (int i = 0, count = values.Count; i < count; ++i)
            {
                if (values[i] != null)
                {
                    // A failed conversion returns null, and IList.Add on a value-type list throws
                    // on null. The catch then returns the items added so far, so Int32 with
                    // {"1","x","3"} gives [1].
                    outputList.Add(ConvertValueToRightTypeValue(values[i], elementType));
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("CreateNewListInstance Failure / elementType = " + listType + "  / elementType = " + elementType + "\n" + e);
        }
        return outputList;
    }


    /// <summary>
    /// 创建新列表
    /// </summary>
    /// <param name="elementType">元素类型</param>
    /// <param name="values">参数列表</param>
    /// <returns>新创建的LIST</returns>
    public static IList CreateNewListInstance(Type elementType, params object[] values) {
        if (values == null || elementType == null)
        {
            return null;
        }

        Type listType = typeof(List<>).MakeGenericType(elementType);
        IList outputList = (IList)Activator.CreateInstance(listType);
        try
        {
            // Follows the same rules as the List<object> overload: null entries are skipped, and a
            // failed conversion for a value type ends the loop through the catch.
            for (int i = 0, count = values.Length; i < count; ++i)
            {
                if (values[i] != null)
                {
                    outputList.Add(ConvertValueToRightTypeValue(values[i], elementType));
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("CreateNewListInstance Failure / elementType = " + listType + "  / elementType = " + elementType + "\n" + e);
        }
        return outputList;
    }

    public static bool IsArrayType(FieldInfo info)
    {
        // System.Int32[] and the jagged System.Int32[][] both pass; a two-dimensional array, named
        // System.Int32[,], does not.
        return info.FieldType.IsArray && info.FieldType.FullName.EndsWith("[]");
    }

    public static bool IsListType(FieldInfo info){
        // Name is the short generic name such as List`1, so any generic type whose name contains
        // List passes, including LinkedList`1 and SortedList`2.
        return info.FieldType.IsGenericType && info.FieldType.Name.Contains("List");
    }

    public static object ConvertValueToRightTypeValue(object value,Type elementType = null)
    {
        object outputValue = null;
        // A null elementType gives an empty name, which falls through to returning value
        // unchanged.
        string elementTypeName = elementType != null ? elementType.Name : "";

        try
        {
            // Only the short Name is compared, so a type named Color or Vector3 in any namespace
            // takes the matching branch.
            if (elementTypeName == "Boolean")
            {
                bool bValue = false;
                if (ParseValueToBool(value, out bValue))
                {
                    outputValue = bValue;
                }
            }
            else if (elementTypeName == "Byte")
            {
                byte byValue = 0;
                if (ParseValueToByte(value, out byValue))
                {
                    outputValue = byValue;
                }
            }
            else if (elementTypeName == "Int32")
            {
                int iValue = 0;
                if (ParseValueToInt(value, out iValue))
                {
                    outputValue = iValue;
                }
            }
            else if (elementTypeName == "Single")
            {
                float fValue = 0;
                if (ParseValueToFloat(value, out fValue))
                {
                    outputValue = fValue;
                }
            }
            else if (elementTypeName == "Double")
            {
                double dValue = 0;
                if (ParseValueToDouble(value, out dValue))
                {
                    outputValue = dValue;
                }
            }
            else if (elementTypeName == "Vector2")
            {
                Vector2 value2 = Vector2.zero;
                if (ParseValueToVector2(value, out value2))
                {
                    outputValue = value2;
                }
            }
            else if (elementTypeName == "Vector3")
            {
                Vector3 value3 = Vector3.zero;
                if (ParseValueToVector3(value, out value3))
                {
                    outputValue = value3;
                }
            }
            else if (elementTypeName == "Color")
            {
                Color outputColor;
                // For example, "0.5,0.5,0.5" gives Color(0.5, 0.5, 0.5, 1), and an empty string
                // gives DefaultColor.
                if (ParseValueToColor(value, DefaultColor, out outputColor))
                {
                    outputValue = outputColor;
                }
            }
            else if (elementTypeName == "Color32")
            {
                Color32 outputColor;
                if (ParseValueToColor32(value, DefaultColor32, out outputColor))
                {
                    outputValue = outputColor;
                }
            }
            else
            {
                outputValue = value;
            }
        }
        catch (Exception e)
        {
        }
        // The result stays null when parsing fails or throws, e.g. a null value under any named
        // type, because the parsers call ToString on it. An empty string instead yields the type's
        // zero value, false, or white.
        return outputValue;
    }

    public static Type GetArrayElementType(FieldInfo fieldInfo)
    {
        if (IsArrayType(fieldInfo))
        {
            try
            {
                // Drops the trailing "[]" and qualifies the name with the field type's assembly,
                // so System.Int32[] becomes "System.Int32,<assembly name>". If Type.GetType finds
                // nothing, null is returned here without the error log.
                return Type.GetType(string.Format("{0},{1}",fieldInfo.FieldType.FullName.Substring(0, fieldInfo.FieldType.FullName.Length - 2),fieldInfo.FieldType.Assembly.GetName().Name));
            }
            catch (Exception e)
            {
            }
        }

        Debug.LogError("GetArrayElementType Failure");
        return null;
    }


    public static Type GetListElementType(FieldInfo fieldInfo)
    {
        if (IsListType(fieldInfo))
        {
            // ToString gives e.g. System.Collections.Generic.List`1[System.Int32]. The text
            // between the first '[' and the first ']' is System.Int32, which is then resolved by
            // GetType(string).
            return GetType(GetBetweenString(fieldInfo.FieldType.ToString(), '[', ']'));
        }
        Debug.LogError("GetListElementType Failure");
        return null;
    }


    public static Type GetListElementType(IList list)
    {
        if (list != null)
        {
            try
            {
                // Reads the list's runtime type instead of a declared field type; the assembly
                // fallback repeats the one in GetType(string).
                string elementTypeTxt = GetBetweenString(list.GetType().ToString(), '[', ']');
                Type listElementType = Type.GetType(elementTypeTxt);
                if (listElementType == null)
                {
                    Assembly ass = Assembly.Load(elementTypeTxt.Substring(0, elementTypeTxt.IndexOf('.')));
                    if (ass != null)
                    {
                        listElementType = ass.GetType(elementTypeTxt);
                    }
                }

                return listElementType;
            }
            catch (Exception e)
            {
            }
        }
        Debug.LogError("GetListElementType Failure");
        return null;
    }


    public static object ConvertValueToEnumValue(FieldInfo fieldInfo, object value)
    {
        if (fieldInfo.FieldType.IsEnum)
        {
            try
            {
                // Enum.Parse accepts a case-sensitive member name or a numeric string, and it
                // accepts a number even when no member has that value. A null value or an unknown
                // name returns null.
                return Enum.Parse(fieldInfo.FieldType, value.ToString());
            }
            catch (Exception e)
            {
            }
        }
        return null;
    }


    public static FieldInfo GetFieldInfo<T>(T targetClass,string fieldName)where T : class
    {
        // Type.GetField(name) finds only public fields, instance or static; a null targetClass
        // throws, and nothing here catches it.
        FieldInfo fieldInfo = targetClass.GetType().GetField(fieldName);
        return fieldInfo;
    }

    public static object GetFieldValue<T>(T targetClass, string fieldName) where T : class
    {
        FieldInfo fieldInfo = targetClass.GetType().GetField(fieldName);
        if (fieldInfo != null)
        {
            // Null is returned both for a missing field and for a field whose value is null.
            return fieldInfo.GetValue(targetClass);
        }
        return null;
    }

    public static void SetFieldValue<T>(T targetClass, string fieldName, object value) where T : class
    {
        FieldInfo fieldInfo = targetClass.GetType().GetField(fieldName);
        if (fieldInfo != null)
        {
            try
            {
                // The branch is chosen by the runtime type of the field's current value, not by
                // its declared type. A reference-type field holding null falls to the final
                // branch, while an object field holding an int is parsed as an int.
                object objTypeTest = fieldInfo.GetValue(targetClass);

                // Enum fields are tested by declared type and parsed by name or number; a failed
                // parse leaves the field unchanged.
                if (fieldInfo.FieldType.IsEnum)
                {
                    object outobj = ConvertValueToEnumValue(fieldInfo, value);
                    if (outobj != null)
                    {
                        fieldInfo.SetValue(targetClass, outobj);
                    }
                }
                else if (objTypeTest is bool)
                {
                    bool outValue = false;
                    // Each parse branch writes only on success, so "abc" for a float field leaves
                    // it unchanged. An empty string writes 0, false, a zero vector or white.
                    if (ParseValueToBool(value, out outValue))
                    {
                        fieldInfo.SetValue(targetClass, outValue);
                    }
                }
                else if (objTypeTest is byte)
                {
                    byte outValue = 0;
                    if (ParseValueToByte(value, out outValue))
                    {
                        fieldInfo.SetValue(targetClass, outValue);
                    }
                }
                else if (objTypeTest is int)
                {
                    int outValue = 0;
                    if (ParseValueToInt(value, out outValue))
                    {
                        fieldInfo.SetValue(targetClass, outValue);
                    }
                }
                else if (objTypeTest is float)
                {
                    float outValue = 0f;
                    if (ParseValueToFloat(value, out outValue))
                    {
                        fieldInfo.SetValue(targetClass, outValue);
                    }
                }
                else if (objTypeTest is double)
                {
                    double outValue = 0f;
                    if (ParseValueToDouble(value, out outValue))
                    {
                        fieldInfo.SetValue(targetClass, outValue);
                    }
                }
                else if (objTypeTest is Vector2)
                {
                    Vector2 outValue = Vector2.zero;
                    if (ParseValueToVector2(value, out outValue))
                    {
                        fieldInfo.SetValue(targetClass, outValue);
                    }
                }
                else if (objTypeTest is Vector3)
                {
                    Vector3 outValue = Vector3.zero;
                    if (ParseValueToVector3(value, out outValue))
                    {
                        fieldInfo.SetValue(targetClass, outValue);
                    }
                }
                else if (objTypeTest is Color)
                {
                    Color outColor;
                    if (ParseValueToColor(value, DefaultColor, out outColor))
                    {
                        fieldInfo.SetValue(targetClass, outColor);
                    }
                }
                else if (objTypeTest is Color32)
                {
                    Color32 output32;
                    if (ParseValueToColor32(value, DefaultColor32, out output32))
                    {
                        fieldInfo.SetValue(targetClass, output32);
                    }
                }
                else
                {
                    // Other types receive the raw value. A mismatched type makes SetValue throw,
                    // and the empty catch swallows it, leaving the field as it was.
                    fieldInfo.SetValue(targetClass, value);
                }

            }
            catch (Exception e)
            {
            }
        }
    }

    public static FieldInfo[] GetAllFieldInfo<T>(T targetClass)where T : class
    {
        return targetClass.GetType().GetFields(Flags);
    }

    public static PropertyInfo[] GetAllPropertyInfo<T>(T targetClass)where T : class 
    {
        return targetClass.GetType().GetProperties(Flags);
    }


    public static object InvokeMethod<T>(T targetClass,string methodName,object[] param) where T : class
    {
        // GetMethod with a name alone throws AmbiguousMatchException for an overloaded name, and
        // exceptions from the invoked method are not caught. A void method and a missing method
        // both return null.
        MethodInfo methodInfo = targetClass.GetType().GetMethod(methodName);
        if (methodInfo != null)
        {
            return methodInfo.Invoke(targetClass, param);
        }

        return null;
    }

}
