/*
 * Maps, for each component, the names of an enum's members to that component's methods named
 * prefix plus member name, then invokes the mapped method when given an enum value.
 * method_RegisterEnumMethod<T> must run for a component before method_CallMethod<T> can reach it.
 * A call for an unregistered component or an unmapped value does nothing. Registrations stay in
 * one dictionary on the singleton until method_UnregisterEnumMethod or ClearData drops them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System;

public class CallEnumMethodTool : MonoBehaviour
{
    static CallEnumMethodTool gInstance;
    /// <summary>
    /// Cached in gInstance after the first lookup through Method.GetInstance. A destroyed Unity
    /// object compares equal to null, so the lookup runs again after that.
    /// </summary>
    public static CallEnumMethodTool ins
    {
        get
        {
            if (gInstance == null)
            {
                gInstance = Method.GetInstance<CallEnumMethodTool>(true);
            }
            return gInstance;
        }
    }

    /// <summary>
    /// Component to a map of enum member name to MethodInfo. The inner keys are member names, not
    /// the prefixed method names.
    /// </summary>
    Dictionary<Component, Dictionary<string, MethodInfo>> EnumMethods = new Dictionary<Component, Dictionary<string, MethodInfo>>();
    const BindingFlags DefaultFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

    //清除所有註冊的資料
    public void ClearData()
    {
        // The keys are copied because unregistering removes entries from EnumMethods while this
        // loop runs. Each pass takes the head of the copy and then removes it.
        List<Component> Keys = new List<Component>(EnumMethods.Keys);
        for (int i = 0, iMax = Keys.Count; i < iMax; ++i)
        {
            method_UnregisterEnumMethod(Keys[0]);
            Keys.RemoveAt(0);
        }
        Keys.Clear();
        EnumMethods.Clear();
    }

    //清除特定物件的method 註冊資料
    public void method_UnregisterEnumMethod(Component inf)
    {
        if (EnumMethods.ContainsKey(inf))
        {
            List<string> Keys = new List<string>(EnumMethods[inf].Keys);
            for (int j = 0, jMax = Keys.Count; j < jMax; ++j)
            {
                EnumMethods[inf][Keys[0]] = null;
                EnumMethods[inf].Remove(Keys[0]);
            }
            Keys.Clear();
            EnumMethods[inf].Clear();
            EnumMethods[inf] = null;
            EnumMethods.Remove(inf);
        }
    }

    public virtual void method_RegisterEnumMethod<T>(Component inf, string methodFrontKey) where T : struct
    {
        method_RegisterEnumMethod<T>(inf, methodFrontKey, DefaultFlags);
    }
    /// <summary>
    /// Registering the same component again merges: members that are already mapped keep their
    /// earlier method. For prefix "Call_" and member MyState01, the method looked up is named
    /// "Call_MyState01".
    /// </summary>
    public virtual void method_RegisterEnumMethod<T>(Component inf, string methodFrontKey, BindingFlags flags) where T : struct
    {
        if (!typeof(T).IsEnum)
        {
            Debug.LogWarning("非列舉類型，不執行");
            return;
        }

        Dictionary<string, MethodInfo> EnumMethod = null;

        if (EnumMethods.ContainsKey(inf))
        {
            EnumMethod = EnumMethods[inf];
        }
        else
        {
            EnumMethod = new Dictionary<string, MethodInfo>();
        }

        MethodInfo[] methods = inf.GetType().GetMethods(flags);

        Dictionary<string, MethodInfo> MethodsDic = new Dictionary<string, MethodInfo>();
        // Overloads share a name, so only the first method GetMethods returns for each name is
        // kept.
        foreach (MethodInfo m in methods)
        {
            if (!MethodsDic.ContainsKey(m.Name))
            {
                MethodsDic.Add(m.Name, m);
            }
        }

        string enumKey = "";
        string methodKey = "";
        foreach (int value in Enum.GetValues(typeof(T)))
        {
            enumKey = Enum.GetName(typeof(T), value);
            methodKey = methodFrontKey + enumKey;

            if (MethodsDic.ContainsKey(methodKey))
            {
                // Enum members that share a value get the same name from Enum.GetName, so the
                // repeat is skipped here.
                if (!EnumMethod.ContainsKey(enumKey))
                {
                    EnumMethod.Add(enumKey, MethodsDic[methodKey]);
                }
            }
        }

        if (!EnumMethods.ContainsKey(inf))
        {
            EnumMethods.Add(inf, EnumMethod);
        }

        MethodsDic.Clear();
        MethodsDic = null;       
    }

    public virtual void method_CallMethod<T>(Component inf, T enumValue, params object[] args) where T : struct
    {
        if (!typeof(T).IsEnum)
        {
            Debug.LogWarning(enumValue.ToString() + " 非列舉類型，不執行");
            return;
        }

        if (EnumMethods.ContainsKey(inf))
        {
            string enumKey = enumValue.ToString();

            if (EnumMethods[inf].ContainsKey(enumKey))
            {
                int tempCount = EnumMethods[inf][enumKey].GetParameters().Length;
                int toCallArgs = args.Length;
                // The argument count is fitted to the method's parameter count: missing trailing
                // arguments become null and surplus ones are dropped. A two-parameter method
                // called with one argument is invoked with that argument and null.
                if (tempCount != toCallArgs)
                {
                    object[] tempArgs = new object[tempCount];

                    for (int i = 0; i < tempCount; ++i)
                    {
                        tempArgs[i] = i < toCallArgs ? args[i] : null;
                    }


                    EnumMethods[inf][enumKey].Invoke(inf, tempArgs);
                    return;
                }

                EnumMethods[inf][enumKey].Invoke(inf, args);
            }
        }
    }
}
