/*
 * Fetches interactive data for a set of track IDs from the server, converts each result into the
 * M4 format and collects the results by track ID, then starts the resource download.
 * OnGetInteractiveData resets the collection and starts the Download coroutine, which requests
 * each ID 0.2 s apart and then makes one module resource lookup. Every response, whether it
 * succeeds or not, ends in FinishJudge, which counts completions and, once the count reaches the
 * expected total, raises Get_M4Datas and hands over to DataManager. Listeners follow progress
 * through three static events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModuleDataDownload : MonoBehaviour
{
    #region INSTANCE
    /// <summary>
    /// 取得唯一實例
    /// </summary>
    public static ModuleDataDownload ins
    {
        get
        {
            if (gInstance == null)
            {
                gInstance = Method.GetInstance<ModuleDataDownload>(false);
            }
            return gInstance;
        }
    }

    static ModuleDataDownload gInstance;
    #endregion

    DataManager dataManager
    {
        get { return DataManager.ins; }
    }

    /// <summary>
    /// Maps track ID to converted data. A null value means no result is stored yet, conversion
    /// failed, or the entry was already in M4 format and was never stored.
    /// </summary>
    Dictionary<string, M4Data_Extension> Dic_M4Data;

    /// <summary>
    /// 取得互動資料回傳事件
    /// </summary>
    public static event GetM4Datas Get_M4Datas;
    /// <summary>
    /// 取得互動資料回傳事件(單一ID)
    /// </summary>
    public static event GetM4Data Get_M4Data;
    /// <summary>
    /// 取得資料比例事件
    /// </summary>
    public static event M4DatasProgress GetM4DatasProgress;
    /// <summary>
    /// 取得互動資料回傳事件
    /// </summary>
    /// <param name="dic_M4Data"></param>
    public delegate void GetM4Datas(ref Dictionary<string, M4Data_Extension> dic_M4Data);
    /// <summary>
    /// 取得互動資料回傳事件(單一ID)
    /// </summary>
    /// <param name="id"></param>
    /// <param name="m4Data"></param>
    public delegate void GetM4Data(string id, ref M4Data_Extension m4Data);
    /// <summary>
    /// 取得資料比例
    /// </summary>
    public delegate void M4DatasProgress(int Count, int MaxLength);

    public void OnGetInteractiveData(GetAllModuleResourceData data)
    {
        // Each call starts from an empty dictionary, so results of an earlier run are dropped.
        Dic_M4Data?.Clear();
        Dic_M4Data = null;
        if (Dic_M4Data == null)
        {
            Dic_M4Data = new Dictionary<string, M4Data_Extension>();
        }

        if(data != null)
        {
            // Any other comment counts as failure: listeners get Get_M4Datas with the empty
            // dictionary, and FinishJudge is not involved.
            if (data.comment == "fetch success")
            {
                StartCoroutine(Download(data.GetM4InteractiveTrackID));
            }
            else
            {
                if (Get_M4Datas != null)
                {
                    Get_M4Datas(ref Dic_M4Data);
                }
                Debug.LogError("資料取得失敗.");
            }
        }
        else
        {
            if (Get_M4Datas != null)
            {
                Get_M4Datas(ref Dic_M4Data);
            }
            Debug.LogError("無任何資料回來.");
        }
    }

    IEnumerator Download(string[] trackID)
    {
        for (int i = 0; i < trackID.Length; i++)
        {
            // Empty and duplicate IDs are dropped, so ["a", "", "a", "b"] yields keys a and b.
            if (!string.IsNullOrEmpty(trackID[i]) && !Dic_M4Data.ContainsKey(trackID[i]))
            {
                Dic_M4Data.Add(trackID[i], null);
            }
        }
        
        // The total is one more than the key count, because the GetModuleResource step below also
        // ends in one FinishJudge call. For keys a and b the total is 3.
        URL_MaxLength = Dic_M4Data.Count + 1;
        URL_Count = 0;
        WaitForSeconds ws = new WaitForSeconds(0.2f);
        List<string> keys = new List<string>(Dic_M4Data.Keys);
        // Always takes the head of the list and removes it, so each key is requested once, in the
        // dictionary's key order, with a 0.2 s pause after each request.
        for (int i = 0, max = keys.Count; i < max; i++)
        {
            if (!string.IsNullOrEmpty(keys[0]))
            {
                ServerConnector.ins.GetInteractiveInfo(keys[0], OnGetInteractiveDataCallBack);
                yield return ws;
                keys[0] = null;
                keys.RemoveAt(0);
            }
        }

        ServerConnector.ins.GetModuleResource(M4Editor.Account.UserChooseInteractive.interactive_id, (result) => {
            if (result != null)
            {
                string track_id = "";
                if (result.interactive_data != null)
                {
                    // Every non-empty track ID is registered with EditM4, and the last one found
                    // is used for the follow-up request.
                    for (int i = 0; i < result.interactive_data.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(result.interactive_data[i].track_id))
                        {
                            track_id = result.interactive_data[i].track_id;
                            dataManager.EditM4.AddTrackID(track_id);
                        }
                    }
                }

                if (string.IsNullOrEmpty(track_id))
                {
                    // The message button calls FinishJudge, so the count still advances once the
                    // user confirms.
                    M4EditorManager.ins.ShowMessage("API GetModuleResource track_id = null", "確定", FinishJudge);
                    return;
                }

                ServerConnector.ins.GetM4InteractiveInfo(track_id, (M4Data_Extension value) => {
                    // The data is stored only if at least one of global_values, cor_data and
                    // scenes passes Method.CheckHasClassValue; FinishJudge runs either way.
                    if (Method.CheckHasClassValue(value.global_values)
                    || Method.CheckHasClassValue(value.cor_data)
                    || Method.CheckHasClassValue(value.scenes))
                    {
                        if (dataManager != null)
                        {
                            dataManager.SetM4Data(value);
                        }
                    }
                    FinishJudge();
                });
            }
            else
            {
                M4EditorManager.ins.ShowMessage("API GetModuleResource Failure", "確定", FinishJudge);
            }

        });
    }

    void OnGetInteractiveDataCallBack(InteractiveData data)
    {
        M4EditorManager.ins.HideMessage();

        if (data != null)
        {
            // Entries already in M4 format need no conversion; they only count toward completion.
            if (data.is_m4)
            {
                FinishJudge();
                return;
            }

            M4Data_Extension m4Data = null;
            try
            {
                m4Data = new M1M3_ToM4.ModuleToM4Format().ChangeToM4Format(data);
            }
            catch
            {
                // On conversion failure m4Data stays null, and that null is still stored and
                // passed on below.
                Debug.LogError("M4轉換失敗 : " + Method.GetLogValueFormat(new object[]{
                    "track_id", data.track_id,
                    "interactive_title", data.interactive_title,
                    "interactive_id", data.interactive_id,
                }));
            }

            string track_id = data.track_id;
            if (!string.IsNullOrEmpty(track_id))
            {
                // The response may carry an ID that was not requested, so the key is added before
                // the value is assigned.
                if (!Dic_M4Data.ContainsKey(track_id))
                {
                    Dic_M4Data.Add(track_id, null);
                }
                Dic_M4Data[track_id] = m4Data;

                if (Get_M4Data != null)
                {
                    // A listener may replace m4Data through ref. The dictionary already holds the
                    // earlier value, while AddM3Data receives the replaced one.
                    Get_M4Data(track_id, ref m4Data);
                }
                if (dataManager != null)
                {
                    dataManager.AddM3Data(track_id, m4Data, data.interactive_title);
                }
            }
            FinishJudge();
            return;
        }
        NGUIDebug.Log("取得互動失敗 : " + (data == null ? "InteractiveData data = null" : data.interactive_title));
        FinishJudge();
    }

    int URL_Count;
    int URL_MaxLength;
    /// <summary>
    /// 完成判定
    /// </summary>
    void FinishJudge()
    {
        URL_Count++;
        M4EditorManager.ins.ShowMessage("取得互動資料中 (" + URL_Count + "/" + URL_MaxLength + ")");
        if(GetM4DatasProgress != null)
        {
            GetM4DatasProgress(URL_Count, URL_MaxLength);
        }
        // Runs once, when the count exactly reaches the total. Its callback reopens the edit scene
        // window if one exists and tells DataManager the resources are in.
        if (URL_Count == URL_MaxLength)
        {
            if (Get_M4Datas != null)
            {
                Get_M4Datas(ref Dic_M4Data);
            }
            if (dataManager != null)
            {
                M4EditorManager.ins.ShowMessage("準備開始下載資源");
                dataManager.StartDownload(() => {
                    M4Editor.SelectInteractionWindow Tmp = FindObjectOfType<M4Editor.SelectInteractionWindow>();
                    if (Tmp)
                    {
                        Tmp.ShowEditScene();
                    }
                    M4EditorManager.ins.HideMessage();
                    dataManager.OnDownloadResourcesComplete();
                });
            }
        }
    }
}
