/*
 * Round-trip tests for the data helpers. Objects and string dictionaries go to JSON text and back
 * through ClassJsonParser and MiniJSON. String tables go to an XML form and back into dictionaries
 * keyed by row ID and then column name. Text tables and files are written under
 * Application.persistentDataPath, and saves go through Storage and through ClientData with their
 * saved times. The asserts pin down the edge rules: values kept when the JSON empties them, rows
 * with an empty key dropped, and -1, false or null for a save that is missing or unreadable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;
using Xunit;

/// JSON, XML and text files; local saves.
public class DataTests : StandInWorld
{
    public enum Mode { A, B }
    public class Child { public string id; public int n; }
    /// <summary>
    /// Covers each field kind the converter must carry: text, numbers, bool, enum, Unity vector and
    /// color, list, array, nested object and list of objects; the GameObject field is never set or
    /// compared.
    /// </summary>
    public class Sample
    {
        public string name = "";
        public int count;
        public float ratio;
        public bool on;
        public Mode mode;
        public Vector3 pos;
        public Color tint;
        public List<int> ids = new List<int>();
        public string[] tags;
        public Child child;
        public List<Child> children = new List<Child>();
        public GameObject view;
    }

    /// <summary>
    /// The record saved and loaded by Storage and ClientData; marks stays null wherever a test does
    /// not fill it.
    /// </summary>
    [Serializable]
    public class Save { public string name; public int score; public List<int> marks; }

    /// <summary>
    /// Names the columns the XML helpers read back: in XmlAndFileRules the table has no Price
    /// column, yet the row still holds Price as an empty string, so each enum name becomes a cell
    /// key.
    /// </summary>
    public enum Col { Name, Price }

    [Fact]
    public void ObjectToJsonAndBack_TableToXmlAndBack_FilesSaveAndLoad()
    {
        // Every field gets a non-default value, so a field the converter drops or misreads shows
        // up as a mismatch after the round trip.
        var a = new Sample
        {
            name = "box", count = 3, ratio = 1.5f, on = true, mode = Mode.B, pos = new Vector3(1, 2.5f, -3),
            tint = new Color(1, 0, 0, 0.5f), ids = new List<int> { 4, 5 }, tags = new[] { "x", "y" },
            child = new Child { id = "c", n = 1 }, children = new List<Child> { new Child { id = "d", n = 2 }, new Child { id = "e", n = 3 } },
        };
        var b = new Sample();
        // ParseText fills the object passed by ref and returns true on success; b starts with
        // defaults, so each compared value must have come from the JSON.
        Assert.True(ClassJsonParser.ParseText(ClassJsonParser.ConvertClassToJson(a), ref b));
        Assert.Equal(("box", 3, 1.5f, true, Mode.B, a.pos, a.tint), (b.name, b.count, b.ratio, b.on, b.mode, b.pos, b.tint));
        Assert.Equal(a.ids, b.ids);
        Assert.Equal(a.tags, b.tags);
        Assert.Equal(("c", 1), (b.child.id, b.child.n));
        Assert.Equal(new[] { "d", "e" }, b.children.ConvertAll(c => c.id));

        // The first row is the header; rows are keyed by the ID cell and cells by header, so row 1
        // maps Price to 10 and Name to Apple even though the columns are not in enum order.
        string[,] table = { { "ID", "Price", "Name" }, { "1", "10", "Apple" }, { "2", "12", "Pear" } };
        // The XML text is wrapped in a TextAsset because method_GetXMLDictionary takes one.
        var rows = XMLHandler.method_GetXMLDictionary<Col>(new TextAsset(XMLHandler.method_GetXMLFormDocument<Col>(table)));
        Assert.Equal(("Apple", "10", "12"), (rows["1"]["Name"], rows["1"]["Price"], rows["2"]["Price"]));

        string path = Application.persistentDataPath + "/notes/table.txt";
        // The grid holds CJK text and an empty last cell, and reading the file back must give an
        // equal 2 by 2 array, so neither the text encoding nor the trailing empty cell may be
        // lost.
        string[,] grid = { { "a", "b" }, { "中文", "" } };
        TextFileTool.ins.SaveTextFile(grid, path);
        Assert.Equal(grid, TextFileTool.ins.ParseDocumentToArray(TextFileTool.ins.GetTextFileInfo(path)));

        string savePath = Application.persistentDataPath + "/save.json";
        M4Editor.Storage.Save(new Save { name = "s", score = 9 }, savePath);
        Assert.Equal(9, M4Editor.Storage.Load<Save>(savePath).score);
    }

    [Fact]
    public void JsonTextRules_DictionariesQuotedValues_BadTextAndMissingKeys()
    {
        var dic = new Dictionary<string, object>
        {
            { "n", 5 }, { "none", null }, { "list", new List<object> { new Dictionary<string, object> { { "k", "v" } }, 7 } },
            { "sub", new Dictionary<string, object> { { "x", true } } },
        };
        // MiniJSON parses the text back into plain dictionaries and lists, which shows how
        // ConvertDictionaryToJsonText wrote each value.
        var back = (Dictionary<string, object>)Json.Deserialize(ClassJsonParser.ConvertDictionaryToJsonText(dic));
        // The number 5 comes back as the string "5" and the bool as "True", so scalars are written
        // as quoted text of their string form, while null stays null.
        Assert.Equal("5", back["n"]);
        Assert.Null(back["none"]);
        // The two-item list of a dictionary and 7 comes back with a single item.
        Assert.Single((List<object>)back["list"]);
        Assert.Equal("True", ((Dictionary<string, object>)back["sub"])["x"]);
        Assert.Null(ClassJsonParser.ConvertDictionaryToJsonText(null));

        // kept starts with a name and ids set, so the asserts below show which values a parse
        // leaves alone.
        var kept = new Sample { name = "keep", ids = new List<int> { 1 } };
        // Malformed and empty text both return false, and kept is reused afterwards, so a failed
        // parse must leave it intact.
        Assert.False(ClassJsonParser.ParseText("{not json", ref kept));
        Assert.False(ClassJsonParser.ParseText("", ref kept));
        // An empty string and an empty list leave the existing name and ids as they were, the
        // unknown key is ignored, and the number 1 for mode selects Mode.B, the enum's second
        // member.
        Assert.True(ClassJsonParser.ParseText("{\"count\": 2, \"ids\": [], \"name\": \"\", \"unknown\": 1, \"mode\": 1}", ref kept));
        Assert.Equal(("keep", 2, Mode.B), (kept.name, kept.count, kept.mode));
        Assert.Equal(new List<int> { 1 }, kept.ids);
        Sample none = null;
        // With a null target the reference stays null, so no object is created; the return value
        // is not checked here.
        ClassJsonParser.ParseText("{\"count\": 2}", ref none);
        Assert.Null(none);
    }

    [Fact]
    public void ObjectJsonEscapesQuotesAndBackslashesAndEndsAListWithoutAComma()
    {
        // The name mixes quotes, a backslash, CR, LF and tab, and tags hold a quote and a
        // backslash, all of which JSON must escape; the two children check the list's last item.
        var a = new Sample
        {
            name = "say \"hi\" C:\\x\r\n\tbye", tags = new[] { "\"q\"", "a\\b" },
            children = new List<Child> { new Child { id = "d" }, new Child { id = "e" } },
        };
        string json = ClassJsonParser.ConvertClassToJson(a);
        // System.Text.Json throws on malformed text, so this fails the test on a missing escape or
        // a comma after a list's last item.
        System.Text.Json.JsonDocument.Parse(json).Dispose();
        var b = new Sample();
        Assert.True(ClassJsonParser.ParseText(json, ref b));
        Assert.Equal(a.name, b.name);
        Assert.Equal(a.tags, b.tags);
    }

    [Fact]
    public void XmlAndFileRules()
    {
        // Row 2 has an empty ID and row 3 has ID 3; with "ID" as the key column the empty-key row
        // is dropped, leaving the single key 3.
        string[,] table = { { "ID", "Name" }, { "", "skip" }, { "3", "Pear" } };
        var rows = XMLHandler.method_GetXMLDictionary<Col>(new TextAsset(XMLHandler.method_GetXMLFormDocument<Col>(table, "ID")), "ID");
        Assert.Equal(new[] { "3" }, rows.Keys);
        Assert.Equal(("Pear", ""), (rows["3"]["Name"], rows["3"]["Price"]));
        // A null asset and an empty text both give null rather than an empty dictionary.
        Assert.Null(XMLHandler.method_GetXMLDictionary<Col>(null));
        Assert.Null(XMLHandler.method_GetXMLDictionary<Col>(new TextAsset("")));

        // A missing text file reads as an empty string, while a missing save loads as null.
        Assert.Equal("", TextFileTool.ins.GetTextFileInfo(DataRoot + "/missing.txt"));
        Assert.Null(M4Editor.Storage.Load<Save>(DataRoot + "/missing.json"));
        string file = "file://" + Application.persistentDataPath + "/t/";
        TextFileTool.ins.SaveTextFile("one", file, "x", TextFormat.txt);
        TextFileTool.ins.SaveTextFile("two", file, "x", TextFormat.txt);
        Assert.Equal("two", File.ReadAllText(Application.persistentDataPath + "/t/x.txt"));

        Directory.CreateDirectory(Application.persistentDataPath + "/Assets/a/b");
        File.WriteAllText(Application.persistentDataPath + "/Assets/a/b/f", "");
        File.WriteAllText(Application.persistentDataPath + "/Assets/loose", "");
        // The asserts expect the nested folder b and its file to go, while its parent a and the
        // loose file in Assets stay.
        M4Editor.Storage.ClearRuntimeEditorAsset();
        Assert.True(Directory.Exists(Application.persistentDataPath + "/Assets/a"));
        Assert.False(Directory.Exists(Application.persistentDataPath + "/Assets/a/b"));
        Assert.True(File.Exists(Application.persistentDataPath + "/Assets/loose"));
    }

    [Fact]
    public void XmlCellAndKeyTextWithAmpersandsAndAngleBracketsReadsBack()
    {
        // Ampersands and angle brackets in both a key and a cell must survive the XML write and
        // read exactly as typed.
        string[,] table = { { "ID", "Name" }, { "A&B", "x<y & z" } };
        var rows = XMLHandler.method_GetXMLDictionary<Col>(new TextAsset(XMLHandler.method_GetXMLFormDocument<Col>(table, "ID")), "ID");
        Assert.Equal(new[] { "A&B" }, rows.Keys);
        Assert.Equal("x<y & z", rows["A&B"]["Name"]);
    }

    [Fact]
    public void SavedObjectLoadsBackAfterRestartWithTimeDifferences()
    {
        // The third argument sets the saved time in place of the clock. StandInReset runs between
        // save and load, so the object must be read back from what the save stored.
        ClientData.Save("player", new Save { name = "Ya", score = 9999, marks = new List<int> { 1, 3 } }, "2020-01-01 08:00:00");
        PlayerPrefs.StandInReset();
        var back = ClientData.Load<Save>("player");
        Assert.Equal(("Ya", 9999), (back.name, back.score));
        Assert.Equal(new List<int> { 1, 3 }, back.marks);
        // The compared time is one day, two hours and thirty minutes after the save, so Hour gives
        // 26 rather than 26.5 and partial units are dropped.
        Assert.Equal(26, ClientData.GetSavedDataTimeDiff(ClientData.TimeType.Hour, "player", "2020-01-02 10:30:00"));
        // This time lies 26 hours 30 minutes before the save and still gives a positive 1590
        // minutes, so the difference has no sign; this overload takes a DateTime instead of text.
        Assert.Equal(26 * 60 + 30, ClientData.GetSavedDataTimeDiff(ClientData.TimeType.Minute, "player", new DateTime(2019, 12, 31, 5, 30, 0)));
        Assert.Equal(1, ClientData.GetSavedDataTimeDiff(ClientData.TimeType.Day, "player", "2020-01-02 10:30:00"));
        Assert.Equal(90, ClientData.GetSavedDataTimeDiff(ClientData.TimeType.Second, "player", "2020-01-01 08:01:30"));
        // Only the calendar day counts: the save's own day is not a different date, but the next
        // day is.
        Assert.False(ClientData.IsSavedDataDifferentDate("player", "2020-01-01"));
        Assert.True(ClientData.IsSavedDataDifferentDate("player", "2020-01-02"));
    }

    [Fact]
    public void FirstSaveToPathOnAFreshDataFolderLoadsBack()
    {
        // SaveToPath returns true when it writes, and the first save into a fresh data folder must
        // already load back.
        Assert.True(ClientData.SaveToPath("first", new Save { name = "Ya", score = 9999 }));
        Assert.Equal(9999, ClientData.LoadFromPath<Save>("first").score);

        // A file replaced by one that holds a type from elsewhere is not read.
        Assert.True(ClientData.SaveToPath("first", new Stack<int>(new[] { 1, 2 })));
        // Stack<int> implements IEnumerable<int>, yet the load gives null.
        Assert.Null(ClientData.LoadFromPath<IEnumerable<int>>("first"));
    }

    [Fact]
    public void SaveRules_DeleteMissingCorruptAndStructs()
    {
        ClientData.Save("gone", new Save { name = "x" });
        // A save made without a given time carries the current one, so its distance to now is at
        // most one second.
        Assert.True(ClientData.GetNowSavedDataTimeDiff(ClientData.TimeType.Second, "gone") <= 1);
        ClientData.DeleteSavedData("gone");
        Assert.False(ClientData.HasSavedData("gone"));
        Assert.Null(ClientData.Load<Save>("gone"));
        // After deletion the time difference is -1 and the date check is false, with no exception.
        Assert.Equal(-1, ClientData.GetSavedDataTimeDiff(ClientData.TimeType.Hour, "gone", DateTime.Now));
        Assert.False(ClientData.IsSavedDataDifferentDate("gone", DateTime.Now));

        // The key exists but holds text that is not base64, so Load gives null and HasSavedData
        // does not go by the key alone.
        PlayerPrefs.SetString("bad", "not base64");
        Assert.Null(ClientData.Load<Save>("bad"));
        Assert.False(ClientData.HasSavedData("bad"));

        // Value types go through SaveWithoutTime and LoadStruct; a missing key gives the type's
        // default, 0 for int.
        ClientData.SaveWithoutTime("pt", new Vector2Int(3, 4));
        Assert.Equal(new Vector2Int(3, 4), ClientData.LoadStruct<Vector2Int>("pt"));
        Assert.Equal(0, ClientData.LoadStruct<int>("none"));
        // SaveArray runs while the argument is evaluated, before Load, so the array saved under
        // arr reads back in order.
        Assert.Equal(new[] { 1, 3, 5 }, ClientData.Load<int[]>(SaveArray()));
    }

    static string SaveArray() { ClientData.Save("arr", new[] { 1, 3, 5 }); return "arr"; }
}
