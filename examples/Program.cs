// One short example of the helper library's calls, run on the engine stand-in's loop.
using System;
using UnityEngine;
using UnityEngine.StandIn;

public class ExampleSave
{
    public string title;
    public int score;
    public Vector3 position;
}

public static class Program
{
    public static void Main()
    {
        // With the usual precedence the expected answer is 5: the bracket gives 2, times 2 is 4,
        // plus 1 is 5.
        Console.WriteLine("1 + 2 * (3 - 1) = " + Method.CalcMathResultFromString("1+2*(3-1)"));

        string json = ClassJsonParser.ConvertClassToJson(new ExampleSave { title = "demo", score = 7, position = new Vector3(1, 2, 3) });
        Console.WriteLine("to JSON: " + json);
        var back = new ExampleSave();
        // ParseText takes the object by ref, so the fresh ExampleSave is the target whose fields
        // come back filled.
        ClassJsonParser.ParseText(json, ref back);
        Console.WriteLine("and back: " + back.title + " " + back.score + " " + back.position);

        CallBackTool.ins.RegisterStringCallBack("greet", name => Console.WriteLine("callback: hello " + name));
        CallBackTool.ins.DoStringCallBack("greet", "world");

        ExeMethod.DelayAction(0.5f, () => Console.WriteLine("delayed action at loop time " + Time.time.ToString("0.00") + " s"));
        // Runs the loop for one second, past the 0.5 s delay, so the delayed line can print before
        // Main returns.
        Player.RunFor(1f);
    }
}
