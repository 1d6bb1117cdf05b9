/*
 * Holds an enumerator passed to StartCoroutine; each update call advances it one step and calls
 * stop once MoveNext returns false.
 */
using System.Collections;

public class EditorCoroutine
{
    private readonly IEnumerator routine;

    public static EditorCoroutine StartCoroutine(IEnumerator _routine)
    {
        EditorCoroutine coroutine = new EditorCoroutine(_routine);
        coroutine.start();
        return coroutine;
    }

    private EditorCoroutine(IEnumerator _routine)
    {
        routine = _routine;
    }

    private void start()
    {
    }

    public void stop()
    {
    }

    void update()
    {
        if (!routine.MoveNext())
        {
            stop();
        }
    }
}
