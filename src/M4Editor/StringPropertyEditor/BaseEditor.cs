/*
 * The non-generic base lets owners hold any field editor and Clear it. BaseEditor<T> adds typed
 * Init and Reload, plus a change event that OnValueChanged raises only when something has
 * subscribed.
 */
using UnityEngine;
using UnityEngine.UI;
using M4Editor;
using System;
namespace M4Editor.StringPropertyEditor
{
    public abstract class BaseEditor : MonoBehaviour
    {
        [SerializeField] protected Text labal;
        public abstract void Clear();
    }

    public abstract class BaseEditor<T> : BaseEditor
    {
        public event Action<T> OnValueChangedEvent;
        public abstract void Init(T value, string labelName = null);
        public abstract void Reload(T value);
        protected void OnValueChanged(T value)
        {
            if (OnValueChangedEvent != null)
            {
                OnValueChangedEvent(value);
            }
        }
    }
}
