/*
 * Unity property attribute with an optional name; the parameterless constructor leaves name null.
 */
using UnityEngine;

public class EnumFlagAttribute : PropertyAttribute
{
    public string name;

    public EnumFlagAttribute() { }

    public EnumFlagAttribute(string name)
    {
        this.name = name;
    }
}
