/*
 * Switches UI panels by state name. Awake turns the inspector lists PanelState, OtherPanel and
 * CorrOC into two lookups: one from state name to its panel, and one from state name to the active
 * flag of each GameObject. It then empties and drops those lists. StartPanelState applies a
 * state's flags and then awaits the panel's CoroutineInit; EndPanelState awaits its CoroutineEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PanelStatePattenBase : StatePattenBase
{
    /// <summary>
    /// 當前面板最大深度
    /// </summary>
    protected int CurrentPanelMaxDepth = 0;

    /// <summary>
    /// 用來記錄panel state,conrrespondence與其他物件開關的狀態
    /// </summary>
    [System.Serializable]
    public class OC
    {
        /// <summary>
        /// Holds one flag per GameObject: first the PanelState entries in order, then the
        /// OtherPanel entries.
        /// </summary>
        public List<bool> List;

        /// <summary>
        /// 初始化
        /// </summary>
        public OC() { List = new List<bool>(); }

        /// <summary>
        /// 依照參數大小初始化
        /// </summary>
        public OC(int count)
        {
            // All flags start false, so an object left unset is deactivated when the state starts.
            List = new List<bool>();
            for (int i = 0; i < count; i++)
            {
                List.Add(false);
            }
        }
    }

    [HideInInspector]
    public List<PanelStateBase> PanelState = new List<PanelStateBase>();
    [HideInInspector]
    public List<GameObject> OtherPanel = new List<GameObject>();
    [HideInInspector]
    public List<OC> CorrOC = new List<OC>();

    /// <summary>
    /// 狀態名稱對應的PanelStatePatten資料
    /// 作用於 StartPanelState 與 EndPanelState 兩個Function
    /// 由Awake() 取PanelState進行初始化
    /// </summary>
    protected Dictionary<string, PanelStateBase> MainPanelState = new Dictionary<string, PanelStateBase>();

    /// <summary>
    /// 狀態名稱對應的GameObject開關狀態
    /// Ex. "MainMenu",   PanelState[0], false,
    ///                   OtherPanel[0], false,
    ///                   ...                  等數量若超過PanelState擴充部分會取OtherPanel對應
    /// 作用於 StartPanelState 與 EndPanelState 兩個Function
    /// 由Awake() 取PanelState與OtherPanel與CorrOC進行初始化
    /// ＷarningＷarningＷarningＷarningＷarningＷarningＷarning
    /// 在初始化時會刪除PanelState與OtherPanel
    /// </summary>
    protected Dictionary<string, Dictionary<GameObject, bool>> CorrOpenCloseList = new Dictionary<string, Dictionary<GameObject, bool>>();

    /// <summary>
    /// 啟動對應狀態資料
    /// </summary>
    /// <param name="state">狀態名稱</param>
    /// <param name="values">初始值</param>
    public virtual IEnumerator StartPanelState(string state, object[] values = null)
    {
        if (CorrOpenCloseList.ContainsKey(state))
        {
            Dictionary<GameObject, bool> list = CorrOpenCloseList[state];

            // Objects not in the state's map keep their current active state.
            foreach (GameObject item in list.Keys)
            {
                item.SetActive(list[item]);
            }
        }

        if (MainPanelState.ContainsKey(state))
        {
            CurrentPanelMaxDepth = MainPanelState[state].MaxDepth;

            // Flags are applied before the panel initializes, so the panel object is already
            // active or inactive as configured when CoroutineInit runs.
            yield return StartCoroutine(MainPanelState[state].CoroutineInit(values));
        }
    }

    /// <summary>
    /// 關閉對應狀態資料
    /// </summary>
    /// <param name="state">狀態名稱</param>
    public virtual IEnumerator EndPanelState(string state)
    {
        // Only the panel's own end coroutine runs; no active flags are changed.
        if (MainPanelState.ContainsKey(state))
        {
            yield return StartCoroutine(MainPanelState[state].CoroutineEnd());
        }
    }

    /// <summary>
    /// 清除MainPanelState裡面的物件
    /// </summary>
    public virtual void ClearMainPanels()
    {
        foreach (var item in MainPanelState)
        {
            if(item.Value != null)
            {
                item.Value.Clear();
            }
        }
    }

    /// <summary>
    /// 關閉所有Panels
    /// </summary>
    public virtual void CloseAllPanels()
    {
        foreach (var Key in CorrOpenCloseList.Keys)
        {
            foreach (var item in CorrOpenCloseList[Key].Keys)
            {
                item.SetActive(false);
            }

            return;
        }
    }

    /// <summary>
    /// 用來初始化資料
    /// </summary>
    public virtual void Awake()
    {
        int PanelStateCount = PanelState.Count;
        int OtherPanelCount = OtherPanel.Count;
        string stateName = "";

        // CorrOC[k] must exist for each PanelState[k], and its list may not be longer than
        // PanelState plus OtherPanel, or indexing throws.
        for (int k = 0; k < PanelStateCount; k++)
        {
            stateName = PanelState[k].StateName;
            if (MainPanelState.ContainsKey(stateName))
            {
                Debug.LogError("PanelStateDic資料中有重複的state名稱：" + stateName + " / " + PanelState[k].gameObject.name);
                break;
            }
            MainPanelState.Add(stateName, PanelState[k]);
            // Every registered panel starts inactive; StartPanelState turns it on through its
            // flags.
            PanelState[k].gameObject.SetActive(false);

            if (CorrOpenCloseList.ContainsKey(stateName))
            {
                Debug.LogError("OpenCloseList資料中有重複的state名稱：" + PanelState[0].gameObject.name);
                continue;
            }
            else
            {
                Dictionary<GameObject, bool> TmpDic = new Dictionary<GameObject, bool>();
                // Example with two panel states and one other panel: flags [true, false, true]
                // turn PanelState[0] on, PanelState[1] off and OtherPanel[0] on. The same
                // GameObject appearing twice makes Dictionary.Add throw ArgumentException.
                for (int i = 0, count = CorrOC[k].List.Count; i < count; i++)
                {
                    if (i < PanelStateCount)
                    {
                        TmpDic.Add(PanelState[i].gameObject, CorrOC[k].List[i]);
                    }
                    else
                    {
                        TmpDic.Add(OtherPanel[i - PanelStateCount], CorrOC[k].List[i]);
                    }
                }
                CorrOpenCloseList.Add(stateName, TmpDic);
            }
        }

        for (int i = 0; i < PanelStateCount; i++)
        {
            PanelState.RemoveAt(0);
        }
        for (int i = 0; i < OtherPanelCount; i++)
        {
            OtherPanel.RemoveAt(0);
        }

        PanelState.Clear();
        OtherPanel.Clear();

        // After Awake only the two dictionaries hold the configuration; the lists are null.
        PanelState = null;
        OtherPanel = null;
    }
}
