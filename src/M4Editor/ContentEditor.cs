/*
 * Base types for field slots and their editors. BaseContent pairs a label with a string property
 * editor. ContentEditor holds the data object that Init stores and that subclasses bind their
 * editors to. Reload and Clear do nothing unless overridden.
 */
namespace M4Editor {
    using LORNEZO.M4Editor;
    using UnityEngine;
    using UnityEngine.UI;

    [System.Serializable]
    public abstract class BaseContent
    {
        [Header("欄位名稱")]
        public string labelName;

        public StringPropertyEditor.BaseEditor editor;
    }

    public abstract class BaseContentEditor : MonoBehaviour
    {
    }

    public abstract class ContentEditor<Data, Content> : BaseContentEditor where Content : BaseContent
    {
        protected Data data;

        public virtual void Init(Data data)
        {
            this.data = data;
        }

        public virtual void Reload()
        {
        }

        public virtual void Clear()
        {
        }
    }

    [System.Serializable]
    public class GlobalValueContent : BaseContent
    {
    }
}
