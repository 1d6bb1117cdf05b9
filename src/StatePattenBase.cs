/*
 * Base for UI states. It adds init and state-change flags to the button lock, default init and end
 * coroutines that wait for the end of one frame, and cached yield instructions.
 */
using System.Collections;
using UnityEngine;

public class StatePattenBase : UIBtnLockBase
{
    [HideInInspector]
    public bool IsInit;
    [HideInInspector]
    public bool IsChangingState;

    protected float TimeCounter = 0f;

    protected bool IsQuitApp
    {
        get
        {
            return Method.IsApplicationQuit;
        }
    }

    public virtual void Init(params object[] values)
    {
        // Marks the state ready and unlocks its buttons through the BtnLock property.
        IsInit = true;
        BtnLock = false;
        IsChangingState = false;
    }
    
    public virtual IEnumerator CoroutineInit(params object[] values)
    {
        yield return WaitForEOF;
    }

    public virtual IEnumerator CoroutineEnd(params object[] values)
    {
        yield return WaitForEOF;
    }

    #region 加快Coroutine的運行速度(官方說法)
    /// <summary>
    /// Each wait object is created once per instance and reused in every yield, so coroutines don't
    /// allocate a new wait object each time.
    /// </summary>
    protected WaitForSeconds WaitForP1 = new WaitForSeconds(0.1f);
    protected WaitForSeconds WaitForP25 = new WaitForSeconds(0.25f);
    protected WaitForSeconds WaitForP5 = new WaitForSeconds(0.5f);
    protected WaitForSeconds WaitFor1 = new WaitForSeconds(1.0f);
    protected WaitForSeconds WaitFor1P5 = new WaitForSeconds(1.5f);
    protected WaitForSeconds WaitFor2 = new WaitForSeconds(2.0f);
    protected WaitForEndOfFrame WaitForEOF = new WaitForEndOfFrame();
    #endregion
}
