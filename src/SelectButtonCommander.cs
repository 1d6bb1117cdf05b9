using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Group of SelectButtonBase buttons: in Radio mode a click selects one button and clears the others, in Multi mode
/// a click flips the button alone. Selection changes and double clicks are sent to NotifyTarget with the button.
/// </summary>
public class SelectButtonCommander : MonoBehaviour
{
    public enum SelectType
    {
        Radio,
        Multi
    }

    public SelectType Type = SelectType.Radio;
    /// <summary>In Radio mode, a click on the selected button clears it, leaving none selected.</summary>
    public bool AllowNoneSelected;
    /// <summary>Cloned under this object by GetButton.</summary>
    public GameObject ButtonTemplate;
    /// <summary>Lays the buttons out in SortButtons when set.</summary>
    public UIGrid Grid;
    public GameObject NotifyTarget;
    public string NotifyMethod_Select;
    public string NotifyMethod_DoubleClick;

    protected List<SelectButtonBase> Buttons = new List<SelectButtonBase>();

    /// <summary>The registered buttons, in their order.</summary>
    public List<SelectButtonBase> AllButtons
    {
        get { return Buttons; }
    }

    /// <summary>The button held down, or null.</summary>
    public SelectButtonBase PressedButton { get; protected set; }

    public List<SelectButtonBase> SelectedButtons
    {
        get { return Buttons.FindAll(b => b != null && b.IsToggled); }
    }

    public void Register(SelectButtonBase button)
    {
        if (button == null || Buttons.Contains(button))
            return;
        button.Commander = this;
        Buttons.Add(button);
    }

    public void Unregister(SelectButtonBase button)
    {
        Buttons.Remove(button);
    }

    /// <summary>
    /// A new button cloned from ButtonTemplate under this object and registered; null without a template.
    /// </summary>
    public SelectButtonBase GetButton()
    {
        if (ButtonTemplate == null)
        {
            Debug.LogError("SelectButtonCommander: ButtonTemplate = null");
            return null;
        }
        GameObject obj = Method.GenerateObject(ButtonTemplate, transform);
        obj.name = Method.CombineString(ButtonTemplate.name, "_", Buttons.Count);
        obj.SetActive(true);
        SelectButtonBase button = obj.GetComponent<SelectButtonBase>();
        Register(button);
        return button;
    }

    /// <summary>
    /// Orders the buttons as their objects are ordered under their parents and lays them out with Grid.
    /// </summary>
    public void SortButtons()
    {
        Buttons.RemoveAll(b => b == null);
        Buttons.Sort((a, b) => a.transform.GetSiblingIndex().CompareTo(b.transform.GetSiblingIndex()));
        if (Grid != null)
            Grid.Reposition();
    }

    /// <summary>
    /// Switching to Radio keeps only the first selected button.
    /// </summary>
    public void SetSelectType(SelectType type)
    {
        Type = type;
        if (Type == SelectType.Radio)
        {
            bool found = false;
            for (int i = 0; i < Buttons.Count; i++)
            {
                if (Buttons[i] != null && Buttons[i].IsToggled)
                {
                    if (found)
                        Buttons[i].SetToggle(false);
                    found = true;
                }
            }
        }
    }

    public void ButtonClick(SelectButtonBase button)
    {
        if (Type == SelectType.Multi)
        {
            button.SetToggle(!button.IsToggled);
        }
        else if (button.IsToggled)
        {
            if (!AllowNoneSelected)
                return;
            button.SetToggle(false);
        }
        else
        {
            for (int i = 0; i < Buttons.Count; i++)
            {
                if (Buttons[i] != null && Buttons[i] != button && Buttons[i].IsToggled)
                    Buttons[i].SetToggle(false);
            }
            button.SetToggle(true);
        }
        Notify(NotifyMethod_Select, button);
    }

    public void ButtonDoubleClick(SelectButtonBase button)
    {
        Notify(NotifyMethod_DoubleClick, button);
    }

    public void ButtonOnPress(SelectButtonBase button, bool tf)
    {
        PressedButton = tf ? button : null;
    }

    protected void Notify(string methodName, SelectButtonBase button)
    {
        if (NotifyTarget != null && !string.IsNullOrEmpty(methodName))
            NotifyTarget.SendMessage(methodName, button, SendMessageOptions.DontRequireReceiver);
    }
}
