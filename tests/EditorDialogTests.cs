/*
 * Drives the running editor by text commands through Run, and checks both the visible state
 * through Screen and the project through DataManager.ins.EditM4. The tests add, edit, rename and
 * delete global values and recognition images in their dialogs, and they cover save, load, close,
 * the size report and the autosave. Each test first calls Open. Paths ending in #n pick the n-th
 * row of that name, counted from 1. Dispose posts the interaction back to the server before the
 * base cleanup.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Through the editor's start (host/): the global value and recognition image dialogs, save, load, close.
public class EditorDialogTests : HostWorld
{
    /// <summary>
    /// Row paths of the two dialogs; a "#n" added to them selects the n-th editor row.
    /// </summary>
    const string Values = "PopupWindow/GlobalValueDialog(Clone)/Content/GlobalValueEditor(Clone)";
    const string Images = "PopupWindow/NaviDataDialog(Clone)/Panel/NaviImageDataEditor(Clone)";
    /// <summary>
    /// Track id of the served interaction; Dispose reads the data file named after it and posts it
    /// under this id.
    /// </summary>
    const string Track = "5b3e0c1a9d2f4e6b8a7c1d0e2f3a4b05";

    static M4Data_Extension M4 => DataManager.ins.EditM4;

    [Fact]
    public void GlobalValuesAreAddedTypedRenamedAndDeleted()
    {
        Open();
        Run("click EditorView/Toolbar/GlobalValueButton");
        Run("popup 新增變數");
        Run("popup 新增變數");
        Run("select " + Values + "#2/Type 1");
        Run("type " + Values + "#2/DigitalValue(Clone)/Value/Input 12");
        Run("type " + Values + "#1/Name Count");
        Run("click " + Values + "#3/DeleteButton");

        // Trace: the project starts with one value. Two adds give rows 2 and 3, row 2 becomes
        // digital with value 12, row 1 is renamed Count and row 3 is deleted, which leaves Count
        // and then 新變數1.
        Assert.Equal(new[] { "Count", "新變數1" }, M4.global_values.Select(v => v.value_name));
        Assert.Equal(M4GlobalValueType.digital, M4.global_values[1].type);
        Assert.Equal("12", M4.global_values[1].value);
        // The rename also reached a command target in Scene_Main and a text in Scene_Detail that
        // names the value, so renames cover every scene, not only the open one.
        var main = M4.GetSceneData("Scene_Main").elements.First(e => e.object_id == "next_btn");
        Assert.Equal("Count", main.events[0].commands[0].targets[0]);
        Assert.Equal("Count", M4.GetSceneData("Scene_Detail").elements.First(e => e.object_id == "visit_count").text.text);
    }

    [Fact]
    public void ARenameToANameInUseOrToNothingIsRefused()
    {
        Open();
        Run("click EditorView/Toolbar/GlobalValueButton");
        Run("popup 新增變數");
        Run("type " + Values + "#2/Name Visits");
        // A name already in use reverts the field to its old name, and so does an empty name; the
        // model keeps both names.
        Assert.Contains(Values + "#2/Name: [新變數1]", Screen("PopupWindow"));
        Run("type " + Values + "#1/Name");
        Assert.Contains(Values + "#1/Name: [Visits]", Screen("PopupWindow"));
        Assert.Equal(new[] { "Visits", "新變數1" }, M4.global_values.Select(v => v.value_name));
    }

    [Fact]
    public void RecognitionImagesAreAddedEditedRenamedAndDeleted()
    {
        Open();
        Run("click EditorView/Toolbar/NaviDataButton");
        Run("popup 新增辨識圖");
        Run("type " + Images + "#2/Name/Input cover");
        Run("type " + Images + "#2/Width/Input 0.5");
        Run("type " + Images + "#2/Position/Y 0.25");
        Run("type " + Images + "#2/Rotation/X 90");
        Run("click " + Images + "#1/DeleteButton");
        Run("popup 結束編輯");

        // Trace: poster_target was the only image. Row 2 gets its name, width, position Y and
        // rotation X, and row 1 is deleted. Ending the edit leaves cover as the only image and the
        // only NaviImage child.
        var image = Assert.Single(M4.naviImageDatas);
        Assert.Equal("cover", image.imageName);
        Assert.Equal(0.5f, image.imageWidth);
        // Only the typed axis changes; the other two stay 0.
        Assert.Equal(new Vector3(0, 0.25f, 0), image.fix_position);
        Assert.Equal(new Vector3(90, 0, 0), image.fix_rotation);
        Assert.NotNull(GameObject.Find("NaviImage/cover"));
        Assert.Null(GameObject.Find("NaviImage/poster_target"));
    }

    [Fact]
    public void AnImageAddedAndDeletedInOneDialogIsGone()
    {
        Open();
        Run("click EditorView/Toolbar/NaviDataButton");
        Run("popup 新增辨識圖");
        Run("click " + Images + "#2/DeleteButton");
        Run("popup 結束編輯");
        // An image added and deleted before ending the edit leaves only the original.
        Assert.Equal(new[] { "poster_target" }, M4.naviImageDatas.Select(i => i.imageName));
    }

    [Fact]
    public void AnImageWithoutKeypointsIsDownloadedAndRefused()
    {
        Open();
        Run("click EditorView/Toolbar/NaviDataButton");
        // No #n is needed here because only the one original row exists.
        Run("type " + Images + "/Url/Input https://api.service.example/files/images/poster_bg.png");

        // The picture is downloaded into download/ under the data folder but refused with a
        // message, and the image's cor data still names poster_target.png.
        Assert.Contains("popup: [訊息] 圖片特徵點不足 <確認>", Screen());
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "download", "poster_bg.png")));
        Assert.Equal("M4_NaviImage_poster_target", M4.naviImageDatas[0].cor_data_id);
        Assert.EndsWith("poster_target.png", M4.GetCorData("M4_NaviImage_poster_target").image_urls[0]);
    }

    [Fact]
    public void AMissingImageOrANameInUseIsRefused()
    {
        Open();
        Run("click EditorView/Toolbar/NaviDataButton");
        Run("popup 新增辨識圖");
        Run("type " + Images + "#2/Name/Input poster_target");
        // A duplicate name reverts to 新辨識圖1. A url the server lacks shows the download failure
        // popup, adds no cor data and leaves no file.
        Assert.Contains(Images + "#2/Name/Input: [新辨識圖1]", Screen("PopupWindow"));
        Run("type " + Images + "#2/Url/Input https://api.service.example/files/images/missing.png");
        Assert.Contains("popup: [訊息] 圖片下載失敗 <確認>", Screen());
        Assert.Null(M4.GetCorData("M4_NaviImage_missing"));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "download", "missing.png")));
        Assert.Equal(new[] { "poster_target", "新辨識圖1" }, M4.naviImageDatas.Select(i => i.imageName));
    }

    [Fact]
    public void SaveWritesTheFileTheServerKeepsItAndCloseReturnsToTheChooser()
    {
        Open();
        AddImage();
        Run("click EditorView/Toolbar/SaveButton");
        // Saving is finished once the popup closes; the server keeps the upload as 最後上傳的檔案.txt
        // under SaveFiles in DataRoot.
        Assert.True(Player.RunUntil(() => !Battlehub.UIControls.PopupWindow.IsOpen, 3000));
        Assert.Contains("新辨識圖1", File.ReadAllText(Path.Combine(DataRoot, "SaveFiles", "最後上傳的檔案.txt")));

        Run("click EditorView/Toolbar/CloseButton");
        // Close asks whether to save, and 是 saves, returns to the chooser and clears EditM4.
        Assert.Contains("popup: [] 在結束編輯前，是否儲存場景？ <是> <取消> <否>", Screen());
        Run("popup 是");
        Assert.True(Player.RunUntil(() => M4Editor.SelectInteractionWindow.IsOpened, 3000));
        Assert.Null(DataManager.ins.EditM4);

        // Picking the first activity and interaction reopens the same project, and the image saved
        // before closing is in it.
        Run("select SelectInteractionWindow/Activity 1");
        Run("select SelectInteractionWindow/Interaction 1");
        Run("click SelectInteractionWindow/OpenButton");
        WaitForTheEditor();
        Assert.Contains("新辨識圖1", M4.naviImageDatas.Select(i => i.imageName));
    }

    [Fact]
    public void TheSizeReportListsTheResources()
    {
        Open();
        Run("click EditorView/Toolbar/FileSizeButton");
        var report = Screen("PopupWindow");
        // Sizes are given in MB with three decimals, and the total covers the listed files.
        Assert.Contains("bgm_spring.mp3......0.005 MB", report);
        Assert.Contains("poster_target.png......", report);
        Assert.Contains("Total......0.009 MB", report);
    }

    [Fact]
    public void TheSizeReportOfAnInteractionWithNothingInUseShowsNoSize()
    {
        // This interaction uses no sized resource, so the total is 0.000 MB.
        Open(1, 2);
        Run("click EditorView/Toolbar/FileSizeButton");
        Assert.Contains("Total......0.000 MB", Screen("PopupWindow"));
    }

    [Fact]
    public void LoadReopensASavedFile()
    {
        Open();
        // The save comes before the image is added, so after the overwrite is confirmed the loaded
        // project lacks the new image.
        Run("click EditorView/Toolbar/SaveButton");
        Assert.True(Player.RunUntil(() => !Battlehub.UIControls.PopupWindow.IsOpen, 3000));
        AddImage();
        Run("click EditorView/Toolbar/LoadButton");
        Run("type PopupWindow/LoadDialog(Clone)/Input 最後上傳的檔案");
        Run("popup 確定");
        Assert.Contains("將覆蓋原本編輯檔案，確定繼續?", Screen());
        Run("popup 確定");
        WaitForTheEditor();
        Assert.Equal(new[] { "poster_target" }, M4.naviImageDatas.Select(i => i.imageName));
    }

    [Fact]
    public void LoadingAMissingFileSaysSo()
    {
        Open();
        Run("click EditorView/Toolbar/LoadButton");
        Run("type PopupWindow/LoadDialog(Clone)/Input nothing_here");
        Run("popup 確定");
        // A name with no saved file gives the read failure popup.
        Assert.Contains("popup: [] 讀取檔案失敗 <確定>", Screen());
    }

    [Fact]
    public void TheAutosaveWritesAFileEveryThreeMinutes()
    {
        Open();
        var folder = Path.Combine(DataRoot, "SaveFiles");
        // AutoSave_01 exists right after opening; after 180 more seconds of frames AutoSave_02
        // holds the project, so each autosave takes the next number.
        Assert.True(File.Exists(Path.Combine(folder, "AutoSave_01.txt")));
        Assert.False(File.Exists(Path.Combine(folder, "AutoSave_02.txt")));
        Player.RunFor(180);
        Assert.Contains("Scene_Detail", File.ReadAllText(Path.Combine(folder, "AutoSave_02.txt")));
    }

    /// <summary>
    /// Waits, with a limit of 5000, until the project is loaded, no popup is open and a current
    /// scene is set.
    /// </summary>
    static void WaitForTheEditor() =>
        Assert.True(Player.RunUntil(() => DataManager.ins.GetM4DataFinish && !Battlehub.UIControls.PopupWindow.IsOpen && !string.IsNullOrEmpty(M4SceneManager.ins.CurSceneID), 5000));

    /// Adds a recognition image through its dialog and ends the edit.
    static void AddImage()
    {
        // The dialog's add, then ending the edit, commits one image with the default name 新辨識圖1.
        Run("click EditorView/Toolbar/NaviDataButton");
        Run("popup 新增辨識圖");
        Run("popup 結束編輯");
    }

    /// The server stand-in is shared by the test run: its copy of the interaction goes back to the data file's.
    public override void Dispose()
    {
        // The file's JSON is sent form-encoded to track_m4/insert, and Wait blocks until the
        // request finishes so the reset is done before the base cleanup.
        var data = ApiServerRunner.DataDir;
        var form = new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["track_id"] = Track,
            ["m4_json"] = File.ReadAllText(Path.Combine(data, "m4", Track + ".json")),
        });
        using (var http = new HttpClient()) http.PostAsync(ApiServerRunner.Root + "track_m4/insert", form).Wait();
        base.Dispose();
    }
}
