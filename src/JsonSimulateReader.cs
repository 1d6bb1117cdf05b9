/*
 * Drives a round trip between JSON text and a generated UI tree. GenerateUI parses the text into a
 * SimulateReaderData, hands it the panel and the inspector's image, atlas and font lists, and asks
 * it to build the UI. UpdateUIToData goes the other way: it reads the current children back into
 * Data and copies the resources Data collected into the inspector lists. ParseDataToJson turns
 * Data into JsonString. Data and DataPanel are shared by all these calls and are created or
 * defaulted on demand, so any of them can run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class JsonSimulateReader : MonoBehaviour
{
    public List<Texture> Images = new List<Texture>();
    public List<UIAtlas> Atlases = new List<UIAtlas>();
    public List<Font> Fonts = new List<Font>();
    public Transform DataPanel;
    public string JsonString;
    public TextAsset JsonTextAsset;
    public SimulateReaderData Data;

    private string OriginalPanelName = "";

    [ContextMenu("生成UI")]
    public void GenerateUI()
    {
        // The text asset wins over JsonString when both are set; with neither set, nothing
        // happens.
        if (this.JsonTextAsset != null)
        {
            this.GenerateUI(this.JsonTextAsset.text);
        }
        else if (!string.IsNullOrEmpty(this.JsonString))
        {
            this.GenerateUI(this.JsonString);
        }
    }

    public void GenerateUI(string jsonText)
    {
        // An existing Data is cleared and reused rather than replaced, then filled by the parser
        // through ref.
        if (Data != null)
        {
            Data.Clear();
        }
        if (Data == null)
        {
            Data = new SimulateReaderData();
        }
        ClassJsonParser.ParseText(jsonText, ref Data);

        // 未設定DataPanel的話，則設為自身的transform
        if (DataPanel == null)
        {
            Debug.LogWarning("沒有預設DataPanel，所以設為自身的transform當DataPanel", this);
            DataPanel = transform;
        }
        // The panel's name is recorded only on the first generation, so later runs keep that first
        // name for Clear to restore.
        if (string.IsNullOrEmpty(this.OriginalPanelName))
        {
            this.OriginalPanelName = DataPanel.name;
        }
        Data.SetResources(DataPanel, Images, Atlases, Fonts);
        Data.GenerateUI();
    }

    [ContextMenu("從資料子物件來更新Data資訊")]
    public void UpdateUIToData()
    {
        if (Data == null)
        {
            Data = new SimulateReaderData();
        }

        // 未設定DataPanel的話，則設為自身的transform
        if (DataPanel == null)
        {
            Debug.LogWarning("沒有預設DataPanel，所以設為自身的transform當DataPanel", this);
            DataPanel = transform;
        }
        Data.SetResources(DataPanel, Images, Atlases, Fonts);
        Data.UpdateUIToData();

        // Each inspector list is refilled element by element with what Data now holds, and only
        // then are the resources released from Data.
        this.CopyListToList(Data.Images, ref this.Images);
        this.CopyListToList(Data.Atlases, ref this.Atlases);
        this.CopyListToList(Data.Fonts, ref this.Fonts);
        Data.ClearResources();

        Debug.Log("已從資料子物件更新Data資訊完畢", this);
    }

    [ContextMenu("清除UI")]
    public void Clear()
    {
        if (Data != null)
        {
            Data.Clear();
        }

        if (this.DataPanel != null)
        {
            this.DataPanel.name = this.OriginalPanelName;
        }
    }

    [ContextMenu("把Data轉換為JsonString")]
    public void ParseDataToJson()
    {
        if (Data != null)
        {
            this.JsonString = ClassJsonParser.ConvertClassToJson(this.Data);
            Debug.Log("已生成JsonString到JsonSimulateReader的'JsonString'參數上", this);
        }
    }

    /// <summary>
    /// Makes toList hold the same elements as fromList, reusing the existing list instance when
    /// there is one; a null source logs a warning and sets toList to null.
    /// </summary>
    private void CopyListToList<T>(List<T> fromList, ref List<T> toList)
    {
        if (fromList != null)
        {
            if (toList == null)
            {
                toList = new List<T>();
            }
            toList.Clear();
            for (int i = 0, cnt = fromList.Count; i < cnt; i++)
            {
                toList.Add(fromList[i]);
            }
        }
        else
        {
            Debug.LogWarning("fromList = null");
            toList = null;
        }
    }

    // 當按鈕時發送訊息
    private void BtnClick(string btnName)
    {
        Debug.Log("收到BtnClick：" + btnName);
    }
}
