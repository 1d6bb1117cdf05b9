/*
 * Test listener for ModuleDataDownload. It subscribes to the three static events in Start, logs
 * progress, creates an empty GameObject named after each received track ID, and logs the final
 * count.
 */
using System.Collections.Generic;
using UnityEngine;

public class Test_ModuleDataFormat : MonoBehaviour
{
    public ModuleBtnClass DebugClass;

    public ModuleDataDownload Download;
    public string ID;
    public string PW;

    public static Test_ModuleDataFormat ins
    {
        get
        {
            if (gInstance == null)
            {
                gInstance = Method.GetInstance<Test_ModuleDataFormat>(false);
            }
            return gInstance;
        }
    }
    static Test_ModuleDataFormat gInstance;

    void Start()
    {
        ModuleDataDownload.GetM4DatasProgress += ShowPercent;
        ModuleDataDownload.Get_M4Data += OnGetInteractiveDataCallBack;
        ModuleDataDownload.Get_M4Datas += OnGetInteractiveDataAllCallBack;
    }

    private void OnGetInteractiveDataAllCallBack(ref Dictionary<string, M4Data_Extension> dic_M4Data)
    {
        // Unsubscribes all three handlers, so only the first completed batch is handled.
        // Get_M4Datas also fires on failure, with an empty dictionary.
        ModuleDataDownload.GetM4DatasProgress -= ShowPercent;
        ModuleDataDownload.Get_M4Data -= OnGetInteractiveDataCallBack;
        ModuleDataDownload.Get_M4Datas -= OnGetInteractiveDataAllCallBack;
        if (dic_M4Data != null)
        {
            Debug.Log(dic_M4Data.Count);
        }
    }

    void OnGetInteractiveDataCallBack(string id, ref M4Data_Extension m4Data)
    {
        GameObject TmpGameObject = new GameObject();
        TmpGameObject.name = id;
    }

    void ShowPercent(int Count, int MaxLength)
    {
        // Float division gives a percentage; for example, 1 of 4 gives 25 %.
        float TmpResult = Count / (float)MaxLength;
        TmpResult *= 100;
        Debug.Log("進度 : " + TmpResult + " %");
    }
}
