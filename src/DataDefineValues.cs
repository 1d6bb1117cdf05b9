/*
 * Holds serializable data containers. SimpleKeyValue pairs a string key with values of several
 * types. GenerateValue spawns copies of a prefab at a stored local position, rotation and scale
 * under a stored parent, and remembers them so Clear can destroy them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SimpleKeyValue
{
    public string Key = null;

    public int IntValue;

    public float FloatValue;

    public string StringValue;

    public Texture2D TextureValue;

    public AudioClip AudioValue;
}


[Serializable]
public class GenerateValue
{
    public Vector3 Pos = Vector3.zero;
    public Vector3 Rot = Vector3.zero;
    public Vector3 Scale = Vector3.one;
    public UnityEngine.Object Prefab = null;

    public Transform ToParent = null;
    public List<GameObject> GeneratedObjs = null;


    public virtual GameObject Generate(Transform parent, bool addToList = true)
    {
        // ToParent is overwritten and stays set, so later parameterless Generate calls reuse this
        // parent.
        ToParent = parent;
        return Generate(addToList);
    }
    public virtual GameObject Generate(bool addToList = true)
    {
        if (Prefab != null)
        {
            // Prefab is expected to be a GameObject; the as-cast yields null for any other Unity
            // object.
            GameObject newObj = UnityEngine.Object.Instantiate(Prefab) as GameObject;
            newObj.transform.parent = ToParent;
            newObj.transform.localPosition = Pos;
            newObj.transform.localEulerAngles = Rot;
            newObj.transform.localScale = Scale;

            if (addToList)
            {
                if (GeneratedObjs == null)
                {
                    GeneratedObjs = new List<GameObject>();
                }
                GeneratedObjs.Add(newObj);
            }

            return newObj;
        }

        Debug.LogWarning("Generate Prefab = null");
        return null;
    }
    public virtual void Clear()
    {
        if (GeneratedObjs != null)
        {
            // Each pass destroys and removes the head of the list. Entries that were already
            // destroyed compare equal to null and are only removed. The list stays allocated and
            // ends empty.
            for (int i = 0, iMax = GeneratedObjs.Count; i < iMax; ++i)
            {
                if (GeneratedObjs[0] != null)
                {
                    GameObject.Destroy(GeneratedObjs[0]);
                }
                GeneratedObjs.RemoveAt(0);
            }
        }
    }
}
