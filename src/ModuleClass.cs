/*
 * One module of an interactive: its type, repeat count, 2D data and optional 3D model data, plus
 * buttons given as Xmin to Ymax rectangles with their own data.
 */
using System;

[System.Serializable]
public class ModuleClass : DataDonwloadBase
{
    public string url;
    public ModuleType type;
    public int repeat_time;
    public ModuleDataClass data;
    public ModelDataClass data3d;
    public ModuleBtnClass[] buttons;
}

[System.Serializable]
public class ModuleBtnClass
{
    public string id;
    public float Xmin, Ymin, Xmax, Ymax;
    public ModuleType type;
    public ModuleDataClass data;
}
