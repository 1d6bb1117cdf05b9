/*
 * Test hooks that start the "Title" panel state on T1 and the "MainMenu" state on T2 through the
 * assigned PanelStatePattenBase.
 */
using UnityEngine;

public class PSTestCode : TestCodeBase {
    public PanelStatePattenBase Script;

    public PSTestCode() : base(true)
    {
    }

    protected override void T1()
    {
        Script.StartCoroutine(Script.StartPanelState("Title"));
    }
    protected override void T2()
    {
        Script.StartCoroutine(Script.StartPanelState("MainMenu"));
    }
}
