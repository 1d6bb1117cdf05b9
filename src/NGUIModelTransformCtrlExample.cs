/*
 * Calls Init on the assigned transform controller when the object starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NGUIModelTransformCtrlExample : MonoBehaviour
{
    public NGUIModelTransformCtrller Target;

    IEnumerator Start()
    {
        Target.Init();

        yield return null;
    }
}
