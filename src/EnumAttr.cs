/*
 * Unity property attribute that keeps the enum Type passed to its constructor in enumType.
 */
using System;
using UnityEngine;

/// <summary>
/// enum 的標籤屬性
/// </summary>
public class EnumAttr : PropertyAttribute
{
    public Type enumType;
    public EnumAttr(Type enumType)
    {
        this.enumType = enumType;
    }
}
