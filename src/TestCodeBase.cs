using UnityEngine;

/// <summary>
/// Test hook: with its keys on, the keys 1 to 4 call T1 to T4 in Update.
/// </summary>
public abstract class TestCodeBase : MonoBehaviour
{
    public bool UseKeys;

    protected TestCodeBase(bool useKeys)
    {
        UseKeys = useKeys;
    }

    protected virtual void T1() { }
    protected virtual void T2() { }
    protected virtual void T3() { }
    protected virtual void T4() { }

    protected virtual void Update()
    {
        if (!UseKeys)
            return;
        if (Input.GetKeyDown(KeyCode.Alpha1)) T1();
        if (Input.GetKeyDown(KeyCode.Alpha2)) T2();
        if (Input.GetKeyDown(KeyCode.Alpha3)) T3();
        if (Input.GetKeyDown(KeyCode.Alpha4)) T4();
    }
}
