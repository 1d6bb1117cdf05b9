using UnityEngine;
using System.Collections;
using TABLE;

public class UILabelNumAniUpdateBase : MonoBehaviour, IUIStruct {
    
    #region IUIStruct implementation
    public virtual void Init() {
        if(Label == null) {
            Label = GetComponent<UILabel>();
        }
        // Cached once, so changing IntervalDuration after Init does not change the tick length.
        WaitForInterval = new WaitForSeconds(IntervalDuration);
        Hide();
    }
    public virtual void Clear() {
        Hide();
    }
    public virtual void Hide() {
        switch (HideAction) {
            case HideActionType.EmptyLabel:
                if (Label) {
                    Label.text = "";
                }
                break;
            case HideActionType.SetZeroNum:
                // Setting to zero goes through the property and shows "0" rather than clearing the
                // text.
                CurrentNum = 0 ;
                break;
        }
    }
    public void SetActive( bool tf ) {
        gameObject.SetActive( tf );
    }
    #endregion
    public bool DoScale = true ;
    public Vector3 ScaleFrom = new Vector3(2f, 2f, 2f);
    public Vector3 ScaleTo = new Vector3(1f, 1f, 1f);

    public bool DoFade = false;

    public float ShowDuration = 0.3f;
    public float IntervalDuration = 0.3f;
    
    public UILabel Label;
    public enum HideActionType {
        EmptyLabel,
        SetZeroNum
    }
    public HideActionType HideAction;
    #region Public
    /// <summary>
    /// Change number directly
    /// </summary>
    /// <param name='num'>
    /// target number
    /// </param>
    public virtual void UpdateNumber(int num) {
        UpdateNumber(num,ShowDuration);
    }
    public virtual void UpdateNumber(int num,float showDuration) {
        // The setter writes the label before any tween starts, so the new value is shown even with
        // scale and fade off.
        CurrentNum = num;

        if (Label) {
            if (DoFade) {
                NGUIMethod.FadeGameObjectAlpha(Label.gameObject, UITweener.Method.EaseInOut, showDuration, 0f, 1f);
            }
            if (DoScale) {
                NGUIMethod.ScaleGameObject(Label.gameObject, UITweener.Method.EaseInOut, showDuration, ScaleFrom, ScaleTo);
            }
        }
    }
    /// <summary>
    /// Change number from CurrentNum to specific num with IntervalDuration
    /// </summary>
    /// <param name='toNum'>
    /// To number.
    /// </param>
    public virtual void UpdateNumberToNumber(int toNum) {
        UpdateNumberToNumber(CurrentNum,toNum,IntervalDuration);
    }
    /// <summary>
    /// Change number from fromNum to toNum with IntervalDuration
    /// </summary>
    /// <param name='fromNum'>
    /// From number.
    /// </param>
    /// <param name='toNum'>
    /// To number.
    /// </param>
    public virtual void UpdateNumberToNumber(int fromNum, int toNum) {
        UpdateNumberToNumber(fromNum,toNum,IntervalDuration);
    }
    /// <summary>
    /// Change number from fromNum to toNum with IntervalDuration
    /// </summary>
    /// <param name='fromNum'>
    /// From number.
    /// </param>
    /// <param name='toNum'>
    /// To number.
    /// </param>
    /// <param name='intervalDuration'>
    /// Interval duration.
    /// </param>
    public virtual void UpdateNumberToNumber(int fromNum,int toNum,float intervalDuration) {
        // A new count replaces any one still running; on an inactive object nothing starts, and
        // the label keeps its old value.
        StopAllCoroutines();
        if(gameObject.activeInHierarchy) {
            StartCoroutine(_UpdateNumberToNumber(fromNum,toNum,intervalDuration));
        }
    }
    #endregion
    #region Protected
    /// <summary>
    /// Update the number with interval.
    /// </summary>
    /// <returns>
    /// The number to number.
    /// </returns>
    /// <param name='fromNum'>
    /// From number.
    /// </param>
    /// <param name='toNum'>
    /// To number.
    /// </param>
    /// <param name='intervalDuration'>
    /// Interval duration.
    /// </param>
    protected virtual IEnumerator _UpdateNumberToNumber(int fromNum, int toNum,float intervalDuration) {
        CurrentNum = fromNum;
        float duration = ShowDuration;
        // Keeps each scale or fade step shorter than the tick; with an interval of 0.3 and
        // ShowDuration 0.3, each step uses 0.24.
        if ( ShowDuration >= intervalDuration ) {
            duration = intervalDuration * 0.8f ;
        }
        // Steps by one per tick, so going from 0 to 50 at 0.3 seconds takes about 15 seconds.
        while(CurrentNum != toNum) {
            int sum = toNum - CurrentNum;
            if(sum > 0){
                UpdateNumber(CurrentNum + 1,duration);
            }else if(sum < 0){
                UpdateNumber(CurrentNum - 1,duration);
            }
            // WaitForInterval is built in Init from IntervalDuration; the intervalDuration
            // argument only shortens the tween, it does not change the wait, and before Init the
            // wait is null, which lasts one frame.
            yield return WaitForInterval;
        }
    }
    protected int _CurrentNum;
    #endregion

    public int CurrentNum {
        get {
            return _CurrentNum;
        }
        set {
            _CurrentNum = value;
            if (Label) {
                Label.text = _CurrentNum.ToString();
            }
        }
    }
    protected WaitForSeconds WaitForInterval;

}
