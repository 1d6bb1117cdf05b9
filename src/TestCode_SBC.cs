/*
 * Drives a SelectButtonCommander through test hooks. T1 requests eight buttons and then sorts
 * them, T2 and T3 switch between radio and multi selection, and T4 does nothing.
 */
using UnityEngine;
using STEP;

public class TestCode_SBC : TestCodeBase
{
    public SelectButtonCommander Script;

    public TestCode_SBC() : base(true)
    {
    }

    protected override void T1()
    {
        for (int i = 0; i < 8; i++)
        {
            Script.GetButton();
        }

        Script.SortButtons();
    }

    protected override void T2()
    {
        Script.SetSelectType(SelectButtonCommander.SelectType.Radio);
    }

    protected override void T3()
    {
        Script.SetSelectType(SelectButtonCommander.SelectType.Multi);
    }

    protected override void T4()
    {
    }
}
