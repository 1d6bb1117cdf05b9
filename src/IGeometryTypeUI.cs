using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives NGUIGeometryTypeUI's page changes, rotation ends and drag starts and ends.
/// </summary>
public interface IGeometryTypeUI
{
    void OnChangeUIIndex(int index, List<GameObject> displayObjs, NGUIGeometryTypeUI script);
    void OnRotateEnd();
    void OnDragStart();
    void OnDragEnd();
}
