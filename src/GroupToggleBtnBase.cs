/*
 * Makes an NGUI widget behave as a toggle button. NGUI's OnHover and OnClick messages change its
 * look. Clicking an untoggled button passes it to NGUIEventHandler.ins through
 * TriggerTargetToggleBtn instead of setting its state here. Each real change of IsToggled repaints
 * the backgrounds, labels and frame objects through UpdateUI, then sends the on or off message to
 * every notify target. The button registers with the same handler in OnEnable, where it also falls
 * back to untoggled without notifying anyone. It unregisters in OnDisable and OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupToggleBtnBase : MonoBehaviour
{

    public int Group = 0;
    /// <summary>
    /// When true, the hover look is never used: UpdateUI only picks it when MouseOver is set and
    /// this flag is false.
    /// </summary>
    public bool IgnoreHoverState = true;
    /// <summary>
    /// When false, OnClick returns at once, so only code can change the toggle state.
    /// </summary>
    public bool AllowTriggerOnClick = true;
    /// <summary>
    /// Both this and ToggedStateOnEnable must be true for OnEnable to schedule a trigger through
    /// the handler.
    /// </summary>
    public bool AutoTriggerOnEnable = false;
    public bool ToggedStateOnEnable = false;
    /// <summary>
    /// Lets a click on an already toggled button switch it off. Otherwise such a click does
    /// nothing, so one button in the group stays on.
    /// </summary>
    public bool AllowGroupNoBtnToggled = false;

    /// <summary>
    /// The sprite name is only swapped when this is set and the name for the new state is
    /// non-empty. An empty name keeps whatever sprite is showing.
    /// </summary>
    public bool UseChangeSpriteName = false;
    public string SpriteName_Normal;
    public string SpriteName_Hover;
    public string SpriteName_Press;

    public bool UseChangeSpriteColor = false;
    public Color SpriteColor_Normal = Color.white;
    public Color SpriteColor_Hover = Color.white;
    public Color SpriteColor_Press = Color.white;

    public bool UseChangeLabelColor = false;
    public Color LabelColor_Normal = Color.white;
    public Color LabelColor_Hover = Color.white;
    public Color LabelColor_Press = Color.white;

    public List<UILabel> BtnLabels = new List<UILabel>();
    public List<UISprite> BtnBGs = new List<UISprite>();
    /// <summary>
    /// Shown while toggled and hidden otherwise, at the end of every UpdateUI.
    /// </summary>
    public List<GameObject> FrameObjects;

    /// <summary>
    /// Must be assigned before IsToggled first changes, because the setter reads its Length; an
    /// empty array just sends nothing.
    /// </summary>
    public GameObject[] NotifyTargets;
    /// <summary>
    /// Sent by SendMessage with this button as the argument. DontRequireReceiver lets targets
    /// without such a method be skipped silently. A null or empty name sends nothing.
    /// </summary>
    public string NotifyOnMethod;
    public string NotifyOffMethod;

    /// <summary>
    /// Set only by OnHover and read by UpdateUI to choose the hover look.
    /// </summary>
    protected bool MouseOver = false;
    /// <summary>
    /// Backing field that OnEnable writes directly, so the reset there skips the setter's
    /// notifications.
    /// </summary>
    protected bool _IsToggled = false;

    public bool IsToggled
    {
        get { return _IsToggled; }
        set
        {
            // Assigning the current value returns here, so messages go out only on a real change.
            if (_IsToggled == value)
            {
                return;
            }

            _IsToggled = value;
            // Repainting comes before the messages, so receivers already see the new look.
            UpdateUI();

            int l = NotifyTargets.Length;
            if (l > 0)
            {
                for (int i = 0; i < l; i++)
                {
                    if (NotifyTargets[i] != null)
                    {
                        // Reads the value just stored, so every target gets the same on or off
                        // message.
                        if (IsToggled)
                        {
                            if (!string.IsNullOrEmpty(NotifyOnMethod))
                            {
                                NotifyTargets[i].SendMessage(NotifyOnMethod, this, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(NotifyOffMethod))
                            {
                                NotifyTargets[i].SendMessage(NotifyOffMethod, this, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Picks one of three looks. Hover wins whenever MouseOver is set and IgnoreHoverState is
    /// false, whatever the toggle state. Otherwise toggled gives the press look and untoggled the
    /// normal look. Example: a toggled, hovered button with IgnoreHoverState false shows the hover
    /// look; when the pointer leaves, OnHover(false) brings back the press look.
    /// </summary>
    protected virtual void UpdateUI()
    {
        if (_IsToggled)
        {
            if (MouseOver && !IgnoreHoverState)
            {
                UpdateForHover();
            }
            else
            {
                UpdateForPress();
            }
        }
        else
        {
            if (MouseOver && !IgnoreHoverState)
            {
                UpdateForHover();
            }
            else
            {
                UpdateForNormal();
            }
        }

        Method.SetObjectsActive(_IsToggled, FrameObjects);
    }

    [ContextMenu("設為Normal狀態")]
    protected void UpdateForNormal()
    {
        // Sprite changes need at least one background, but label colour is applied even when
        // BtnBGs is empty.
        if (BtnBGs.Count > 0)
        {
            if (UseChangeSpriteName && !string.IsNullOrEmpty(SpriteName_Normal))
            {
                NGUIMethod.UpdateUISprites(BtnBGs, SpriteName_Normal, false);
            }
            if (UseChangeSpriteColor)
            {
                NGUIMethod.UpdateUISpritesColor(BtnBGs, SpriteColor_Normal);
            }
        }
        if (UseChangeLabelColor)
        {
            UpdateUILabelsColor(BtnLabels, LabelColor_Normal);
        }
    }

    protected void UpdateForHover()
    {
        if (BtnBGs.Count > 0)
        {
            if (UseChangeSpriteName && !string.IsNullOrEmpty(SpriteName_Hover))
            {
                NGUIMethod.UpdateUISprites(BtnBGs, SpriteName_Hover, false);
            }
            if (UseChangeSpriteColor)
            {
                NGUIMethod.UpdateUISpritesColor(BtnBGs, SpriteColor_Hover);
            }
        }
        if (UseChangeLabelColor)
        {
            UpdateUILabelsColor(BtnLabels, LabelColor_Hover);
        }
    }

    /// <summary>
    /// The context menu entry lets the press look be applied from the Inspector without play mode.
    /// </summary>
    [ContextMenu("設為Press狀態")]
    protected void UpdateForPress()
    {
        if (BtnBGs.Count > 0)
        {
            if (UseChangeSpriteName && !string.IsNullOrEmpty(SpriteName_Press))
            {
                NGUIMethod.UpdateUISprites(BtnBGs, SpriteName_Press, false);
            }
            if (UseChangeSpriteColor)
            {
                NGUIMethod.UpdateUISpritesColor(BtnBGs, SpriteColor_Press);
            }
        }

		if(UseChangeLabelColor)
        {
			UpdateUILabelsColor(BtnLabels, LabelColor_Press);
		}
	}

    /// <summary>
    /// Looks for a UISprite and a UILabel on this object and falls back to its children. It adds at
    /// most one of each and skips any already listed, so running it again does not grow the lists.
    /// </summary>
    [ContextMenu("取得BG與Label")]
    public void SetupComponentValues()
    {
        UISprite btnBG = gameObject.GetComponent<UISprite>();
        if (btnBG == null)
        {
            btnBG = gameObject.GetComponentInChildren<UISprite>();
        }
        if (btnBG != null && !BtnBGs.Contains(btnBG))
        {
            BtnBGs.Add(btnBG);
        }
        UILabel label = gameObject.GetComponent<UILabel>();
        if (label == null)
        {
            label = gameObject.GetComponentInChildren<UILabel>();
        }
        if (label != null && !BtnLabels.Contains(label))
        {
            BtnLabels.Add(label);
        }
    }

    /// <summary>
    /// Unity's bool test on each entry skips null or destroyed labels rather than throwing.
    /// </summary>
    protected void UpdateUILabelsColor(List<UILabel> target, Color color)
    {
        for (int i = 0, l = target.Count; i < l; i++)
        {
            if (target[i])
            {
                target[i].color = color;
            }
        }
    }

    /// <summary>
    /// Only the look changes on hover; the toggle state stays as it is.
    /// </summary>
    protected virtual void OnHover(bool bValue)
    {
        MouseOver = bValue;
        UpdateUI();
    }

    protected virtual void OnClick()
    {
        if (!AllowTriggerOnClick)
        {
            return;
        }

        // A toggled button can only be switched off here, and only when AllowGroupNoBtnToggled is
        // set.
        if (IsToggled)
        {
            if (AllowGroupNoBtnToggled)
            {
                IsToggled = false;
            }
        }
        else
        {
            // An untoggled button does not set IsToggled itself; the handler decides through
            // TriggerTargetToggleBtn.
            NGUIEventHandler.ins.TriggerTargetToggleBtn(this);
        }
    }

    protected void OnEnable()
    {
        NGUIEventHandler.ins.RegisterToggleBtn(this);

        // Writing the backing field resets without sending the off message, so receivers are not
        // told on every enable.
        _IsToggled = false;
        UpdateUI();

        if(AutoTriggerOnEnable && ToggedStateOnEnable)
        {
            // The trigger is deferred by the last frame's deltaTime instead of running inside
            // OnEnable.
            ExeMethod.DelayAction(Time.deltaTime, () =>
            {
                NGUIEventHandler.ins.TriggerTargetToggleBtn(this);
            });
        }
    }

    protected void OnDisable()
    {
        NGUIEventHandler.ins.UnregisterToggleBtn(this);
    }

    /// <summary>
    /// Unity calls OnDisable before OnDestroy when an enabled object is destroyed, so the handler
    /// can get UnregisterToggleBtn twice for the same button.
    /// </summary>
    protected void OnDestroy()
    {
        NGUIEventHandler.ins.UnregisterToggleBtn(this);
    }
}
