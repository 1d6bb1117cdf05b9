/*
 * Shows a popup message and reports the player's answer through a callback. The ShowMsg overloads
 * funnel into the six-argument one. It records the button type and callback, picks which button
 * panel is visible, fills the title, body and button texts, then calls ShowWindow. ShowWindow
 * fades or snaps the panel in and can schedule an auto-close. A button press goes through
 * BtnClick, which locks further clicks, closes the window, and on the next end of frame calls the
 * callback with true or false. Reset, reached directly or by Invoke after a fade-out, hides the
 * window, unlocks the buttons and restores default durations, but keeps ShowType.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 跳出視窗
/// </summary>
public class MessageWindowBase : UIBtnLockBase
{
    /// <summary>
    /// Its alpha is faded in and out; Reset and Awake set it to 0.
    /// </summary>
    public UIPanel Panel;
    /// <summary>
    /// Its active-self flag is what IsEnable reports, and Reset hides it.
    /// </summary>
    public GameObject DisplayPanel;
    public GameObject TitleObj;
    public GameObject LoadingIcon;

    /// <summary>
    /// For a known button type one of these three panels is shown and the other two hidden; None
    /// hides all three.
    /// </summary>
    public GameObject Panel_OKOnly;
    public GameObject Panel_OKCancel;
    public GameObject Panel_YesNo;

    public UILabel Label_Title;
    public UILabel Label_TextInfo;
    /// <summary>
    /// Every label in each array gets the same text. Both arrays must be assigned, since ShowMsg
    /// reads their Length.
    /// </summary>
    public UILabel[] Label_ConfirmText;
    public UILabel[] Label_CancelText;

    public string DefaultText_OK = "OK";
    public string DefaultText_Cancel = "Cancel";
    public int InfoTextMaxWidth = 750;

    /// <summary>
    /// One WaitForEndOfFrame instance is reused for every click.
    /// </summary>
    protected WaitForEndOfFrame WaitForEOF = new WaitForEndOfFrame();
    protected MsgBtnType BtnType;
    protected MsgShowType ShowType;
    protected float FadeInDuration = 0.1f;
    protected float FadeOutDuration = 0.1f;
    /// <summary>
    /// Values of 0 or less turn auto-close off; -1 is the default that Reset restores.
    /// </summary>
    protected float DisplayDuration = -1.0f;
    /// <summary>
    /// Held from ShowMsg until _BtnClick takes it. A new ShowMsg replaces it, so an unanswered
    /// earlier callback is dropped.
    /// </summary>
    protected Action<bool> BtnCallBack;

    /// <summary>
    /// 是否開啟視窗中
    /// </summary>
    public bool IsEnable
    {
        get
        {
            return DisplayPanel.activeSelf;
        }
    }
    
    /// <summary>
    /// 設定基本開啟與關閉動畫類型
    /// </summary>
    /// <param name="showType">開關類型</param>
    /// <param name="fadeInDuration">淡入時間</param>
    /// <param name="fadeOutDuration">淡出時間</param>
    /// <param name="displayDuration">自動關閉時間</param>
    public virtual void SetShowType(MsgShowType showType, float fadeInDuration = 0.1f, float fadeOutDuration = 0.1f, float displayDuration = -1.0f)
    {
        // These values last until Reset, which puts the durations back to their defaults but
        // leaves ShowType as set.
        ShowType = showType;
        FadeInDuration = fadeInDuration;
        FadeOutDuration = fadeOutDuration;
        DisplayDuration = displayDuration;
    }

    /// <summary>
    /// 顯示視窗
    /// </summary>
    /// <param name="showType"></param>
    /// <param name="type"></param>
    /// <param name="title"></param>
    /// <param name="textInfo"></param>
    /// <param name="result"></param>
    public virtual void ShowMsg(MsgShowType showType,MsgBtnType type, string title, string textInfo, Action<bool> result)
    {
        // Goes through the seven-argument overload, so any custom durations from an earlier
        // SetShowType are replaced by the defaults.
        ShowMsg(showType, type, title, textInfo, DefaultText_OK, DefaultText_Cancel, result);
    }

    /// <summary>
    /// 顯示視窗, 按鈕文字為預設
    /// </summary>
    /// <param name="type"></param>
    /// <param name="title"></param>
    /// <param name="textInfo"></param>
    /// <param name="result"></param>
    public virtual void ShowMsg(MsgBtnType type, string title, string textInfo, Action<bool> result)
    {
        // Keeps the current ShowType and durations; only the button texts default.
        ShowMsg(type, title, textInfo, DefaultText_OK, DefaultText_Cancel, result);
    }

    /// <summary>
    /// 顯示視窗
    /// </summary>
    /// <param name="showType">顯示類型</param>
    /// <param name="type">按鈕類型</param>
    /// <param name="title"></param>
    /// <param name="textInfo"></param>
    /// <param name="confirmText"></param>
    /// <param name="cancelText"></param>
    /// <param name="result"></param>
    public virtual void ShowMsg(MsgShowType showType, MsgBtnType type, string title, string textInfo, string confirmText, string cancelText, Action<bool> result)
    {
        // The fixed 0.1, 0.1 and -1 mean this path never auto-closes, whatever durations were set
        // before.
        SetShowType(showType, 0.1f, 0.1f, -1.0f);
        ShowMsg(type, title, textInfo, confirmText, cancelText, result);
    }

    /// <summary>
    /// 顯示視窗
    /// </summary>
    /// <param name="type"></param>
    /// <param name="title"></param>
    /// <param name="textInfo"></param>
    /// <param name="confirmText"></param>
    /// <param name="cancelText"></param>
    /// <param name="result"></param>
    public virtual void ShowMsg(MsgBtnType type, string title, string textInfo, string confirmText, string cancelText, Action<bool> result)
    {
        // Both are stored first, so the callback belongs to this message even if the window was
        // already open.
        BtnType = type;
        BtnCallBack = result;

        switch (type)
        {
            case MsgBtnType.None:
                Method.SetObjectsActive(false, Panel_OKOnly, Panel_OKCancel, Panel_YesNo);
                break;
            case MsgBtnType.OKOnly:
            // Custom1Slot uses the same one-button panel as OKOnly.
            case MsgBtnType.Custom1Slot:
                Method.ActiveTargetAndCloseOther(Panel_OKOnly, Panel_OKCancel, Panel_YesNo);
                break;
            case MsgBtnType.OKCancel:
            // Custom2Slot uses the same two-button panel as OKCancel.
            case MsgBtnType.Custom2Slot:
                Method.ActiveTargetAndCloseOther(Panel_OKCancel, Panel_OKOnly, Panel_YesNo);
                break;
            case MsgBtnType.YesNo:
                Method.ActiveTargetAndCloseOther(Panel_YesNo, Panel_OKOnly, Panel_OKCancel);
                break;
            // Any other value leaves the panels as they were from the previous message.
            default:
                break;
        }
        
        if(TitleObj)
        {
            // A null or empty title hides the title object, though the label below still receives
            // the text.
            TitleObj.SetActive(!string.IsNullOrEmpty(title));
        }
        if (Label_Title != null)
        {
            Label_Title.text = title;
        }

        // The body text is set before its width is fitted, so the fit works on the new text.
        UpdateTextSize(Label_TextInfo, textInfo, InfoTextMaxWidth);

        for (int i = 0, l = Label_ConfirmText.Length; i < l; i++)
        {
            Label_ConfirmText[i].text = confirmText;
        }
        for (int i = 0, l = Label_CancelText.Length; i < l; i++)
        {
            Label_CancelText[i].text = cancelText;
        }

        ShowWindow();
    }

    protected virtual void UpdateTextSize(UILabel label, string info, int maxSize)
    {
        // Text goes in first so FixLabelWidth measures the new content.
        label.text = info;
        Method.FixLabelWidth(label, maxSize, 20, true);
    }

    /// <summary>
    /// ※不開放override
    /// </summary>
    protected virtual void ShowWindow()
    {
        /// 播放中表示有殘留上個視窗的數值無法重置, 重設提醒
        if (IsInvoking("Reset"))
        {
            // A pending Reset from the previous window's fade-out would hide this new window.
            // Cancelling it drops that Reset, so the button lock it would have released is cleared
            // here instead.
            CancelInvoke("Reset");
            BtnLock = false;
        }

        // Stops the previous window's auto-close timer from closing this one.
        CancelInvoke("CloseWindow");

        /// 若有設定自動關閉時間, 則開啟自動關閉功能
        if (DisplayDuration > 0.0f)
        {
            // The timer starts with the fade-in, so the fade time is added. Example:
            // FadeInDuration 0.1 and DisplayDuration 2 close the window 2.1 seconds after it
            // opens.
            Invoke("CloseWindow", DisplayDuration + FadeInDuration);
        }

        /// 使用動畫
        switch (ShowType)
        {
            case MsgShowType.NoneToNone:
            case MsgShowType.NoneToFade:

                // Types without a fade-in show the panel at full alpha at once.
                Panel.alpha = 1.0f;
                break;

            case MsgShowType.FadeToNone:
            case MsgShowType.FadeToFade:

                // Fades from 0 to 1 over FadeInDuration regardless of the panel's current alpha.
                NGUILerp.LerpPanelAlpha(Panel, FadeInDuration, 0.0f, 1.0f);
                break;

            default:

                break;
        }

        if (LoadingIcon)
        {
            LoadingIcon.SetActive(false);
        }

        // The panel is shown last, after the buttons, texts and alpha are ready.
        DisplayPanel.SetActive(true);
    }

    /// <summary>
    /// ※不開放override
    /// </summary>
    protected virtual void CloseWindow()
    {
        // CloseWindow only starts the close. The buttons stay locked until Reset runs, immediately
        // or once the fade-out ends. An unknown ShowType leaves the window open and locked.
        switch (ShowType)
        {
            case MsgShowType.NoneToNone:
            case MsgShowType.FadeToNone:

                Reset();
                break;

            case MsgShowType.NoneToFade:
            case MsgShowType.FadeToFade:

                NGUILerp.LerpPanelAlpha(Panel, FadeOutDuration, 1.0f, 0.0f);
                // Invoke is given the method name as a string, so renaming Reset silently breaks
                // this and the IsInvoking check in ShowWindow.
                Invoke("Reset", FadeOutDuration);
                break;

            default:

                break;
        }
    }

    /// <summary>
    /// 按鈕按下
    /// </summary>
    /// <param name="buttonName"></param>
    public override void BtnClick(string buttonName)
    {
        // BtnLock comes from UIBtnLockBase. The first click locks it, so extra clicks during the
        // fade-out are ignored until Reset or ShowWindow clears it.
        if (BtnLock)
        {
            return;
        }
        BtnLock = true;

        StartCoroutine(_BtnClick(buttonName));
    }

    /// <summary>
    /// _BtnClick
    /// </summary>
    /// <param name="buttonName"></param>
    protected virtual IEnumerator _BtnClick(string buttonName)
    {
        // The close starts before the callback runs. The end-of-frame wait puts the callback after
        // the current frame's rendering.
        CloseWindow();

        yield return WaitForEOF;

        // The callback is cleared before its one use, so one that opens another message keeps that
        // message's callback. Button names not listed do not call it.
        Action<bool> callBack = BtnCallBack;
        BtnCallBack = null;
        if (callBack != null)
        {
            switch(buttonName)
            {
                // Btn_OK and Btn_Yes report true.
                case "Btn_OK":
                case "Btn_Yes":
                    callBack(true);
                    break;

                // Btn_No, Btn_Back and Btn_Cancel report false.
                case "Btn_No":
                case "Btn_Back":
                case "Btn_Cancel":
                    callBack(false);
                    break;

                // Any other name closes the window without calling back. The callback is already
                // cleared, so it will not run later either.
                default:

                    break;
            }
        }
    }

    /// <summary>
    /// 重設按鈕視窗狀態
    /// </summary>
    protected virtual void Reset()
    {
        // Alpha 0 here means a later snap-in type must set it back to 1, which ShowWindow does.
        Panel.alpha = 0.0f;

        BtnLock = false;
        DisplayPanel.SetActive(false);
        FadeInDuration = 0.1f;
        FadeOutDuration = 0.1f;
        DisplayDuration = -1.0f;
    }

    /// <summary>
    /// ※不開放override
    /// </summary>
    protected virtual void Awake()
    {
        // Starts the window hidden, transparent and unlocked before any message is shown.
        Reset();
    }
}
