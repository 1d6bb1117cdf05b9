/*
 * Registers its own Call_ methods against the State enum on Awake. When CallKey is pressed, it
 * asks CallEnumMethodTool to invoke the method for the selected CallState.
 */
using UnityEngine;

public class CallEnumMethodToolExample : MonoBehaviour
{
    public enum State
    {
        MyState01,
        MyState02,
        MyState03,
        MyState04,
    }

    public KeyCode CallKey = KeyCode.A;
    public State CallState;


    public void UnregisterEnumMethod()
    {
        CallEnumMethodTool.ins.method_UnregisterEnumMethod(this);
    }

    public void Call_MyState01(string value01, string value02)
    {
        Debug.LogWarning("state 1");
        Debug.Log("value01 = " + value01);
        Debug.Log("value02 = " + value02);
    }

    public void Call_MyState02()
    {
        Debug.LogWarning("state 2");
    }
    public void Call_MyState03()
    {
        Debug.LogWarning("state 3");
    }
    public void Call_MyState04()
    {
        Debug.LogWarning("state 4");
    }




    void Awake()
    {
        // With prefix "Call_", each State member maps to the method of the same name, so MyState03
        // maps to Call_MyState03.
        CallEnumMethodTool.ins.method_RegisterEnumMethod<State>(this, "Call_");
    }

    void Update()
    {
        if (Input.GetKeyDown(CallKey))
        {
            if (CallState == State.MyState01)
            {
                // Call_MyState01 takes two string parameters, so this branch supplies both; the
                // other methods take none.
                CallEnumMethodTool.ins.method_CallMethod<State>(this, CallState, "丟參數測試01", "丟參數測試02");
            }
            else
            {
                CallEnumMethodTool.ins.method_CallMethod<State>(this, CallState);
            }

        }
    }
}
