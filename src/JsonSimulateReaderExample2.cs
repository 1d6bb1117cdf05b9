/*
 * Example driver that switches two readers between an update-data mode and a generate mode with an
 * OnGUI toggle. Reader must be assigned in the inspector with at least two entries. Index 0 is
 * active in update-data mode and index 1 in generate mode, and only one of them is kept active at
 * a time. The update button turns the edited UI of reader 0 into JSON and hands that JSON to
 * reader 1 for regeneration.
 */
using UnityEngine;

/// <summary>
/// 這是Example示範生成模式、更新資料模式來回切換
/// 
/// 預設為生成模式
/// 按開始後，在JsonSimulateReader物件自動生成Data資料
/// 按清除後，將JsonSimulateReader物件的Data資料清除
/// 按切換到更新資料模式後，會跳至更新資料模式
/// 
/// 更新資料模式
/// 按清除後，將JsonSimulateReader物件的Data資料清除
/// 按從UI更新Data & 把Data轉換為Json後，會將更新UI的按鍵資訊回Data中，並重新生成JsonString
/// 按切換到生成模式後，會跳至生成模式
/// </summary>
public class JsonSimulateReaderExample2 : MonoBehaviour
{
    public bool GenerateMode = false;
    public JsonSimulateReader[] Reader;

    private bool Toggle;
    private string ToggleText;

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
        if (this.GenerateMode)
        {
            // Only Reader[1]'s state is checked; when it is inactive the two readers swap, so the
            // swap happens once per mode change.
            if (!this.Reader[1].gameObject.activeSelf)
            {
                this.Reader[0].gameObject.SetActive(false);
                this.Reader[1].gameObject.SetActive(true);
            }
            // (Screen.width - 200) * 0.5 centres a 200-wide button, and ±110 spreads the pair
            // apart: at a width of 1000 the buttons start at 290 and 510, leaving a 20-pixel gap.
            if (GUI.Button(new Rect((Screen.width - 200) * 0.5f - 110, 30, 200, 40), "生成UI"))
            {
                this.GenerateUI();
            }

            if (GUI.Button(new Rect((Screen.width - 200) * 0.5f + 110, 30, 200, 40), "清除UI"))
            {
                this.Clear();
            }

            ToggleText = "  切回更新資料模式";
        }
        else
        {
            if (!this.Reader[0].gameObject.activeSelf)
            {
                this.Reader[0].gameObject.SetActive(true);
                this.Reader[1].gameObject.SetActive(false);
            }
            if (GUI.Button(new Rect((Screen.width - 300) * 0.5f, 10, 300, 40), "從UI更新Data & 生成JsonString"))
            {
                this.UpdateUIToData();
                this.ParseDataToJson();
                // Reader 1 is cleared before it receives the new string. Its GenerateUI prefers
                // JsonTextAsset, so the copied text is used only when reader 1 has no text asset.
                this.Reader[1].Clear();
                this.Reader[1].JsonString = this.Reader[0].JsonString;
            }
            ToggleText = "  切換到生成模式";
        }
        this.Toggle = GUI.Toggle(new Rect((Screen.width - 100) * 0.5f, Screen.height - 50, 100, 40), this.Toggle, this.ToggleText);
        // GenerateMode follows the toggle on every GUI pass.
        this.GenerateMode = this.Toggle;
    }
}
