using UnityEngine;

/// <summary>
/// 此腳本用來控制該物件擁有插入物件的規則
/// Need Component: Rectransform
/// </summary>
public class ItemContainerSetting : MonoBehaviour
{
    /// <summary>
    /// 是否可以拉出子層
    /// </summary>
    public bool canDrag = true;
    /// <summary>
    /// 是否可以編輯
    /// </summary>
    public bool canEdit = true;
    /// <summary>
    /// 是否可以插入
    /// </summary>
    public bool canDrop = true;
}
