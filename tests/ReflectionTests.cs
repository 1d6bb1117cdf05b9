using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// Reflection helpers, enum-named method calls and deep copies.
public class ReflectionTests : StandInWorld
{
    public enum Mode { A, B }
    /// <summary>
    /// Target mixes primitive, enum, Unity struct, string and list fields so each conversion path
    /// gets exercised, while the private secret and Twice give the private accessors something to
    /// reach.
    /// </summary>
    [Serializable]
    public class Target
    {
        public int count;
        public float ratio;
        public bool on;
        public Mode mode;
        public Vector3 pos;
        public Color tint;
        public string name;
        public List<int> ids = new List<int>();
        int secret = 7;
        /// <summary>
        /// With secret set to 1 later, Twice(4) gives 4 * 2 + 1 = 9.
        /// </summary>
        int Twice(int x) => x * 2 + secret;
        public int Sum(int a, int b) => a + b;
    }

    readonly List<string> log = new List<string>();
    /// <summary>
    /// Only the message text is kept; stack and type are dropped so assertions compare plain
    /// strings.
    /// </summary>
    void Log(string text, string stack, LogType type) => log.Add(text);

    public ReflectionTests() { Application.logMessageReceived += Log; }
    /// <summary>
    /// The handler is removed first because the log event is static and would otherwise keep
    /// appending to this instance's list during later tests.
    /// </summary>
    public override void Dispose() { Application.logMessageReceived -= Log; base.Dispose(); }

    [Fact]
    public void FieldsFromText_EnumNamedMethodsOnKey_DeepCopiesIndependent()
    {
        var t = new Target();
        // Vectors and colors are given as comma-separated components, so "0,1,0" must come out
        // equal to Color.green.
        foreach (var (field, text) in new[] { ("count", "5"), ("ratio", "0.5"), ("on", "true"), ("mode", "B"), ("pos", "1,2,3"), ("tint", "0,1,0"), ("name", "n") })
            ReflectionMethod.SetFieldValue(t, field, text);
        Assert.Equal((5, 0.5f, true, Mode.B, new Vector3(1, 2, 3), Color.green, "n"), (t.count, t.ratio, t.on, t.mode, t.pos, t.tint, t.name));

        // The component is never registered explicitly here, yet its calls still reach the log.
        var example = new GameObject("example").AddComponent<CallEnumMethodToolExample>();
        example.CallState = CallEnumMethodToolExample.State.MyState03;
        Player.PressKey(KeyCode.A);
        Player.Frame();
        example.CallState = CallEnumMethodToolExample.State.MyState01;
        Player.ReleaseKey(KeyCode.A);
        Player.Frame();
        Player.PressKey(KeyCode.A);
        Player.Frame();
        // The state selected at the time of each key press decides which method runs, and
        // MyState01's method logs one line for each of its two arguments.
        Assert.Equal(new[] { "state 3", "state 1", "value01 = 丟參數測試01", "value02 = 丟參數測試02" }, log);

        // Adding to copy.ids leaves t.ids empty, so the list is a separate object, and pos is a
        // struct, so t.pos.x stays 1.
        var copy = t.DeepClone();
        copy.ids.Add(1);
        copy.pos.x = 9;
        Assert.Empty(t.ids);
        Assert.Equal(1f, t.pos.x);
        Assert.Equal(("n", Mode.B), (copy.name, copy.mode));
    }

    [Fact]
    public void SetFieldValueKeepsTheFieldOnBadTextAndTypesValues()
    {
        var t = new Target { count = 3, pos = Vector3.one, mode = Mode.B };
        // Non-numeric text, too few vector components, an unknown enum name, a missing field and
        // text for a list field all leave the target unchanged without throwing.
        ReflectionMethod.SetFieldValue(t, "count", "three");
        ReflectionMethod.SetFieldValue(t, "pos", "1,2");
        ReflectionMethod.SetFieldValue(t, "mode", "C");
        ReflectionMethod.SetFieldValue(t, "missing", "1");
        ReflectionMethod.SetFieldValue(t, "ids", "wrong type");
        Assert.Equal((3, Vector3.one, Mode.B), (t.count, t.pos, t.mode));
        Assert.Empty(t.ids);

        Assert.Equal(3, ReflectionMethod.ConvertValueToRightTypeValue("3", typeof(int)));
        // A failed conversion yields null instead of an exception.
        Assert.Null(ReflectionMethod.ConvertValueToRightTypeValue("x", typeof(int)));
        // Three components for a Color32 give an alpha of 255.
        Assert.Equal(new Color32(1, 2, 3, 255), ReflectionMethod.ConvertValueToRightTypeValue("1,2,3", typeof(Color32)));
        // A null item is skipped in the list, so three arguments give two elements.
        Assert.Equal(new List<int> { 1, 2 }, ReflectionMethod.CreateNewListInstance(typeof(int), "1", null, "2"));
        // In the array a null item stays at its default 0, so the length always matches the
        // argument count.
        Assert.Equal(new[] { 1.5, 0 }, ReflectionMethod.CreateNewArrayInstance(typeof(double), "1.5", null));
        Assert.Equal(typeof(Vector3), ReflectionMethod.GetType("UnityEngine.Vector3"));
        Assert.Null(ReflectionMethod.GetType("NoSuchType"));
        Assert.Equal(typeof(int), ReflectionMethod.GetListElementType(t.ids));
        // The element type is found both from a list instance and from the field's FieldInfo.
        Assert.Equal(typeof(int), ReflectionMethod.GetListElementType(typeof(Target).GetField("ids")));
        Assert.Equal(5, ReflectionMethod.InvokeMethod(t, "Sum", new object[] { 2, 3 }));
        Assert.IsType<Target>(ReflectionMethod.CreateNewInstance(typeof(Target).AssemblyQualifiedName));

        Assert.Equal(7, t.GetPrivateField<int>("secret"));
        t.SetPrivateField("secret", 1);
        Assert.Equal(9, t.CallPrivateMethod<int>("Twice", 4));
        var c = new Target();
        c.Clone(t);
        // Clone copies references, so both objects share one list, unlike DeepClone.
        Assert.Same(t.ids, c.ids);
    }

    [Fact]
    public void ArrayOfFloatsIsMadeFromText()
    {
        Assert.Equal(new[] { 1.5f, 2.5f }, ReflectionMethod.CreateNewArrayInstance(typeof(float), "1.5", "2.5"));
    }

    [Fact]
    public void EnumMethodsOnlyReachRegisteredComponents()
    {
        var example = new GameObject("example").AddComponent<CallEnumMethodToolExample>();
        var stranger = new GameObject("stranger").AddComponent<CallEnumMethodToolExample>();
        // After unregistering, the call on stranger logs nothing.
        CallEnumMethodTool.ins.method_UnregisterEnumMethod(stranger);
        CallEnumMethodTool.ins.method_CallMethod(stranger, CallEnumMethodToolExample.State.MyState02);
        // With one argument, the second value line prints empty, and an extra argument to
        // MyState04 is ignored.
        CallEnumMethodTool.ins.method_CallMethod(example, CallEnumMethodToolExample.State.MyState01, "only one");
        CallEnumMethodTool.ins.method_CallMethod(example, CallEnumMethodToolExample.State.MyState04, "extra");
        // A plain int is not an enum, so the tool only logs a refusal.
        CallEnumMethodTool.ins.method_CallMethod(example, 5);
        example.UnregisterEnumMethod();
        CallEnumMethodTool.ins.method_CallMethod(example, CallEnumMethodToolExample.State.MyState02);
        Assert.Equal(new[] { "state 1", "value01 = only one", "value02 = ", "state 4", "5 非列舉類型，不執行" }, log);
    }
}
