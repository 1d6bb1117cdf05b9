/*
 * Provides a base for UI buttons that switch a sprite between normal, hover and press names
 * according to hover and toggle state, show their frame objects while toggled, and pass click,
 * double-click and press events to a SelectButtonCommander. The button registers with that
 * commander in Awake if one was assigned beforehand, or in Start using the parent's commander.
 * Without any commander, the component destroys itself. SetData, UpdateUI and Clear are empty
 * hooks for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectButtonBase : MonoBehaviour
{
    public SelectButtonCommander Commander;
    public bool AutoRegister;
    public List<GameObject> FrameObjects;

    public UISprite Sprite;

    public string SpriteName_Normal;
    public string SpriteName_Hover;
    public string SpriteName_Press;

    protected bool MouseOver = false;
    protected bool Toggled = false;
    public bool IsToggled
    {
        get { return Toggled; }
    }

    /// <summary>
    /// The state is stored before ToggleOn or ToggleOff runs, so overrides see the new value. The
    /// frame objects then follow the toggle state through Method.SetObjectsActive.
    /// </summary>
    public virtual void SetToggle(bool tf)
    {
        Toggled = tf;
        if (Toggled)
        {
            ToggleOn();
        }
        else
        {
            ToggleOff();
        }

        Method.SetObjectsActive(Toggled, FrameObjects);
    }

    /// <summary>
    /// While the pointer is over the button, the hover sprite wins even when toggled. Otherwise the
    /// press sprite marks the toggled state. An empty name leaves the current sprite unchanged.
    /// </summary>
    protected virtual void ToggleOn()
    {
        if (Sprite)
        {
            if (MouseOver)
            {
                if (!string.IsNullOrEmpty(SpriteName_Hover))
                {
                    Sprite.spriteName = SpriteName_Hover;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(SpriteName_Press))
                {
                    Sprite.spriteName = SpriteName_Press;
                }
            }
        }
    }
    protected virtual void ToggleOff()
    {
        if (Sprite)
        {
            if (MouseOver)
            {
                if (!string.IsNullOrEmpty(SpriteName_Hover))
                {
                    Sprite.spriteName = SpriteName_Hover;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(SpriteName_Normal))
                {
                    Sprite.spriteName = SpriteName_Normal;
                }
            }
        }
    }

    /// <summary>
    /// Entering a toggled button keeps its current sprite. When the pointer leaves, the press or
    /// normal sprite is restored according to the toggle state. For example, leaving a toggled
    /// button selects SpriteName_Press.
    /// </summary>
    protected virtual void OnHover(bool tf)
    {
        MouseOver = tf;

        if (Sprite)
        {
            if (MouseOver)
            {
                if (!Toggled)
                {
                    if (!string.IsNullOrEmpty(SpriteName_Hover))
                    {
                        Sprite.spriteName = SpriteName_Hover;
                    }
                }
            }
            else
            {
                if (Toggled)
                {
                    if (!string.IsNullOrEmpty(SpriteName_Press))
                    {
                        Sprite.spriteName = SpriteName_Press;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(SpriteName_Normal))
                    {
                        Sprite.spriteName = SpriteName_Normal;
                    }
                }
            }
        }
    }

    public virtual void SetData(params object[] values)
    {

    }

    public virtual void UpdateUI(params object[] values)
    {

    }

    public virtual void Clear()
    {

    }

    protected virtual void Awake()
    {
        // A Commander set before Awake registers here; one found on the parent registers in Start.
        if (Commander != null && AutoRegister)
        {
            Commander.Register(this);
        }
    }

    protected virtual void Start()
    {
        if (Commander == null)
        {
            // This only runs when no commander was assigned, so a button that already registered
            // in Awake does not register twice.
            Commander = transform.parent.GetComponent<SelectButtonCommander>();
            if (Commander != null && AutoRegister) Commander.Register(this);
        }

        if (Commander == null)
        {
            // This removes only this component, not its GameObject.
            Destroy(this);
        }
    }
    /// <summary>
    /// These handlers rely on Commander being set, which Start ensures by destroying the component
    /// otherwise.
    /// </summary>
    protected virtual void OnClick()
    {
        Commander.ButtonClick(this);
    }

    protected virtual void OnDoubleClick()
    {
        Commander.ButtonDoubleClick(this);
    }
    protected virtual void OnPress(bool tf)
    {
        Commander.ButtonOnPress(this, tf);
    }

    protected WaitForEndOfFrame WaitForEOF = new WaitForEndOfFrame();
}
