/*
 * Model settings from the API. SimpleModelDataClass holds the URLs, transform values and runtime
 * objects, and ModelDataClass adds interaction, animation and collider data.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SimpleModelDataClass : DataDonwloadBase
{
    public string android_url;
    public string ios_url;
    /// <summary>
    /// Defaults to unit scale.
    /// </summary>
    public Vector3 scale = Vector3.one;
    public Vector3 position;
    public Vector3 rotation;

    #region Runtime Obj
    /// <summary>
    /// These names match the field name OnDownloadComplete builds for an assetbundle key on
    /// android_url or ios_url (the field plus "_assetbundle"), so downloads land here.
    /// </summary>
    public WWW android_url_assetbundle, ios_url_assetbundle;
    public GameObject ZPosObj, RotObj, ModelObj;
    public List<string> AniNameList;
    #endregion
}

[System.Serializable]
public class ModelDataClass : SimpleModelDataClass
{
    #region API data
    public bool is_drag;
    public bool is_rotate;
    public int rotation_type;
    public float scale_default, scale_min, scale_max, rotation_x, alpha;
    public string start_ani_name;
    public string idle_ani_name;
    public string intro;
    public string mask_target_image;
    public string bgm_url;
    /// <summary>
    /// One entry per collider, with its click type, animation and sound.
    /// </summary>
    public ModelColDataClass[] data;
    #endregion
}

[System.Serializable]
public class ModelColDataClass : DataDonwloadBase
{
    public int click_type;
    //collider
    public float pivot_x, pivot_y, pivot_z, size_x, size_y, size_z, rotation;
    //model
    public string ani_name, text;
    public string url, sound_url;
}
