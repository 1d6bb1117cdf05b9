/*
 * Base for the M4 data builders. It holds one M4Data_Extension handed in by MainResource_Init and
 * hands out its nested objects, creating any that are missing. The GetTryValue overloads do the
 * lazy creation, and the indexed overload addresses list items from 1, padding the list as needed.
 * Small converters to Vector3 are also included.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class M4DataBase
{
    M4Data_Extension M4_Data;
    protected void MainResource_Init(M4Data_Extension m4Data)
    {
        M4_Data = m4Data;
    }

    /// <summary>
    /// Creates an empty M4Data_Extension if MainResource_Init was never called or was given null,
    /// so later getters always have a root.
    /// </summary>
    protected M4Data_Extension GetM4Data
    {
        get { return GetTryValue(ref M4_Data); }
    }

    protected void AddM4GlobalValues(string GlobalName, int GlobalValue)
    {
        List<M4GlobalValueData> M4GlobalValueDatas = GetTryValue(ref GetM4Data.global_values);
        // Global names are unique. An existing entry is left untouched and an error is logged; a
        // new value is stored as the string form of the int.
        M4GlobalValueData TmpClass = M4GlobalValueDatas.Find(x => x.value_name == GlobalName);
        if (TmpClass == null)
        {
            TmpClass = new M4GlobalValueData();
            TmpClass.value_name = GlobalName;
            TmpClass.value = GlobalValue.ToString();
            M4GlobalValueDatas.Add(TmpClass);
        }
        else
        {
            Debug.LogError("M4GlobalValueData 未加入成功, 已有相同的GlobalName [" + GlobalName + "]");
        }
    }

    /// <summary>
    /// M4CorDatas
    /// <para>add() == number count</para>
    /// </summary>
    /// <param name="index">指定的編號</param>
    protected M4CorData GetM4CorDatas(int index)
    {
        List<M4CorData> getM4CorDatas = GetTryValue(ref GetM4Data.cor_data);
        // The local refers to the same list object as cor_data, so items padded in here persist in
        // the stored data.
        return GetTryValue(ref getM4CorDatas, index);
    }

    /// <summary>
    /// M4SceneDatas
    /// <para>add() == number count</para>
    /// </summary>
    /// <param name="index">指定的編號</param>
    protected M4SceneData GetM4SceneDatas(int index)
    {
        List<M4SceneData> getM4SceneDatas = GetTryValue(ref GetM4Data.scenes);
        return GetTryValue(ref getM4SceneDatas, index);
    }

    protected Vector3 FloatToVector3(float f)
    {
        return new Vector3(f, f, f);
    }

    /// <summary>
    /// ByteToFloat does no scaling, so (255, 128, 0) becomes (255, 128, 0), not values in 0..1.
    /// </summary>
    protected Vector3 ByteToVector3(byte r, byte g, byte b)
    {
        return new Vector3(ByteToFloat(r), ByteToFloat(g), ByteToFloat(b));
    }

    protected float ByteToFloat(byte Byte)
    {
        try
        {
            return Byte;
        }
        catch
        {
            return 0;
        }
    }

    protected T GetTryValue<T>(ref List<T> t, int index) where T : new()
    {
        // The index is 1-based. For 0 or less, a fresh T is returned that is not stored anywhere.
        if(index <= 0)
        {
            Debug.LogError("index 不可小於等於0");
            return new T();
        }

        if (t == null)
        {
            t = new List<T>();
        }

        // Pads and repairs the first index slots. For example, with one item and index 3, two new
        // items are added and the third is returned; any null slots on the way are replaced.
        for (int i = 0; i < index; i++)
        {
            if (t.Count == i)
            {
                t.Add(new T());
            }
            if (t[i] == null)
            {
                t[i] = new T();
            }
        }
        return t[index - 1];
    }

    protected List<T> GetTryValue<T>(ref List<T> t) where T : new()
    {
        if (t == null)
        {
            t = new List<T>();
        }
        return t;
    }

    protected T GetTryValue<T>(ref T t) where T : new()
    {
        if (t == null)
        {
            t = new T();
        }
        return t;
    }
}
