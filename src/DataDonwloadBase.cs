/*
 * Base for data classes whose URLs get downloaded. A finished download is stored into a field of
 * the subclass by reflection, and then registered listeners are told. The field name comes from
 * the key built by DataDefine.GetFileKey: the field part plus "_" plus the file type, so a
 * subclass receives a result by declaring a field named that way. Keys with an index are added to
 * an array field through Method.AddValueToArray instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataDonwloadBase : IClearStruct
{
    /// <summary>
    /// Registration skips duplicates. OnDownloadComplete invokes a copy of the list, so a callback
    /// may unregister itself while it runs.
    /// </summary>
    protected List<Action> OnDownloadCompleteCallBack = new List<Action>();
    public void RegisterOnDownloadCompleteCallBack(Action callBack)
    {
        if (!OnDownloadCompleteCallBack.Contains(callBack)) OnDownloadCompleteCallBack.Add(callBack);
    }
    public void UnregisterOnDownloadCompleteCallBack(Action callBack)
    {
        if (OnDownloadCompleteCallBack.Contains(callBack)) OnDownloadCompleteCallBack.Remove(callBack);
    }
    /// <summary>
    /// 有些資源是允許刪除ＷＷＷ主體
    /// </summary>
    public virtual void UnloadWWWResource() { }

    protected virtual void OnDownloadComplete(DownloadFormat data)
    {
        var unloadWWWResource = true;
        var fileType = DataDefine.GetFileTypeByKey(data.Key);
        var classField = DataDefine.GetClassFieldNameByKey(data.Key);
        var index = DataDefine.GetIndexByClassField(classField);
        // Without an index the value replaces the field. Both jpg and png write to the field
        // ending in "_png", and assetbundle stores data.Resource itself and keeps it loaded.
        if (index < 0)
        {
            switch (fileType)
            {
                case AppFileType.jpg:
                case AppFileType.png:
                    ReflectionMethod.SetFieldValue(this, Method.CombineString(classField, "_", AppFileType.png), data.Resource == null ? null : data.Resource.texture);
                    break;
                case AppFileType.mp3:
                    ReflectionMethod.SetFieldValue(this, Method.CombineString(classField, "_", fileType), data.Resource == null ? null : data.Resource.GetAudioClip());
                    break;
                case AppFileType.mp4:
                    break;
                case AppFileType.assetbundle:
                    unloadWWWResource = false;
                    ReflectionMethod.SetFieldValue(this, Method.CombineString(classField, "_", fileType), data.Resource);
                    break;
                default:
                    Debug.LogError("OnDownloadComplete 未定義處理type key : " + data.Key + " / " + fileType);
                    break;
            }
        }
        else
        {
            // Example: field "photo_masks[2]" with png becomes "photo_masks", giving valueName
            // "photo_masks_png". The index is only removed from the name; it does not decide where
            // the value goes in the array.
            classField = classField.Replace(Method.CombineString("[", index, "]"), "");
            var valueName = Method.CombineString(classField, "_", fileType);
            switch (fileType)
            {
                // Here jpg and png use a valueName built from the actual type, so a jpg goes to a
                // "_jpg" field. If no such field exists, nothing is stored.
                case AppFileType.jpg:
                case AppFileType.png:
                    var textureField = ReflectionMethod.GetFieldInfo(this, valueName);
                    if (textureField != null)
                    {
                        Texture2D[] textureArray = null;
                        var value = textureField.GetValue(this);
                        // A null field starts as an empty array so the first download can be
                        // added.
                        if (value == null) textureArray = new Texture2D[0];
                        else textureArray = (Texture2D[])value;
                        if (textureArray != null)
                        {
                            Method.AddValueToArray(ref textureArray, data.Resource == null ? null : data.Resource.texture);
                            ReflectionMethod.SetFieldValue(this, valueName, textureArray);
                        }
                    }
                    break;
                case AppFileType.mp3:
                    var audioClipField = ReflectionMethod.GetFieldInfo(this, valueName);
                    if (audioClipField != null)
                    {
                        AudioClip[] audioClipArray = null;
                        var value = audioClipField.GetValue(this);
                        if (value == null) audioClipArray = new AudioClip[0];
                        else audioClipArray = (AudioClip[])value;
                        if (audioClipArray != null)
                        {
                            Method.AddValueToArray(ref audioClipArray, data.Resource == null ? null : data.Resource.GetAudioClip());
                            ReflectionMethod.SetFieldValue(this, valueName, audioClipArray);
                        }
                    }
                    break;
                case AppFileType.mp4:
                    break;
                default:
                    Debug.LogError("OnDownloadComplete 未定義處理array type key : " + data.Key);
                    break;
            }
        }

        // Resources are released after their texture or clip has been taken. Only assetbundle
        // skips this, because the field holds data.Resource itself.
        if (unloadWWWResource)
            data.UnloadResource();

        // This reference is dropped before the listeners run.
        data.Resource = null;

        var callBacks = OnDownloadCompleteCallBack.ToArray();
        for (int i = 0, c = callBacks.Length; i < c; i++)
        {
            if (callBacks[i] != null) callBacks[i]();
        }
    }

    #region IClear
    public virtual void Clear()
    {
    }
    #endregion
}
