/*
 * Sets the layer of a transform's GameObject and then, depth first, of every descendant.
 */
using UnityEngine;

public static class TransformExt
{
    // Usage:
    //  transform.ChangeLayersRecursively(layerName);

    public static void ChangeLayersRecursively(this Transform trans, string name)
    {
        // NameToLayer returns -1 when no layer has this name; the name is looked up again for each
        // child.
        trans.gameObject.layer = LayerMask.NameToLayer(name);

        foreach (Transform child in trans)
        {
            child.ChangeLayersRecursively(name);
        }
    }
}
