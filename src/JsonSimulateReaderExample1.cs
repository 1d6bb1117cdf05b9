/*
 * Example driver that finds every JsonSimulateReader at Awake. Its three OnGUI buttons apply
 * generate, clear or JSON conversion to each reader whose own GameObject is active.
 */
using UnityEngine;

/// <summary>
/// 這是Example示範最簡單的使用方式
/// 
/// 按開始後，在JsonSimulateReader物件自動生成Data資料
/// 按清除後，將JsonSimulateReader物件的Data資料清除
/// 按把Class轉換為JsonString後，會將Data資料轉成JsonString
/// </summary>
public class JsonSimulateReaderExample1 : MonoBehaviour
{
    public JsonSimulateReader[] Reader;

    private void Awake()
    {
        // FindObjectsOfType skips inactive objects, so readers that are disabled at startup are
        // never listed.
        this.Reader = FindObjectsOfType<JsonSimulateReader>();
    }

    private void GenerateUI()
    {
        for (int i = 0, cnt = this.Reader.Length; i < cnt; i++)
        {
            if (this.Reader[i].gameObject.activeSelf)
            {
                this.Reader[i].GenerateUI();
            }
        }
    }

    private void Clear()
    {
        for (int i = 0, cnt = this.Reader.Length; i < cnt; i++)
        {
            if (this.Reader[i].gameObject.activeSelf)
            {
                this.Reader[i].Clear();
            }
        }
        // After clearing, unused assets are unloaded and a garbage collection is forced so memory
        // held by the removed objects can be released.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    private void UpdateUIToData()
    {
        for (int i = 0, cnt = this.Reader.Length; i < cnt; i++)
        {
            if (this.Reader[i].gameObject.activeSelf)
            {
                this.Reader[i].UpdateUIToData();
            }
        }
    }

    private void ParseDataToJson()
    {
        for (int i = 0, cnt = this.Reader.Length; i < cnt; i++)
        {
            if (this.Reader[i].gameObject.activeSelf)
            {
                this.Reader[i].ParseDataToJson();
            }
        }
    }

    private void OnGUI()
    {
        if (GUI.Button(new Rect(30, 10, 200, 40), "生成UI"))
        {
            this.GenerateUI();
            // Generating also converts at once, so JsonString matches the freshly built Data.
            this.ParseDataToJson();
        }

        if (GUI.Button(new Rect(250, 10, 200, 40), "清除UI"))
        {
            this.Clear();
        }

        if (GUI.Button(new Rect(470, 10, 200, 40), "把Class轉換為JsonString"))
        {
            this.ParseDataToJson();
        }
    }
}
