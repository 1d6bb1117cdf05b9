/*
 * Gives scene objects one shared way to reach their object data. The non-generic base exposes
 * object data, transform settings, events and M4CorData without knowing the concrete data type,
 * and it handles activation and runtime-hierarchy visibility through Battlehub's ExposeToEditor.
 * The generic subclass holds the typed data. Its Data, ObjectData and TransformSettingData getters
 * first call UpdateTransformData on any sibling M4TransformSettingComponent, so the data is synced
 * from that component before it is returned. EventDatas and ObjectID skip that sync.
 */
using Battlehub.RTCommon;
using System.Collections.Generic;
using UnityEngine;

namespace M4Editor.Components
{
    public abstract class M4ObjectDataBase : MonoBehaviour
    {
        [SerializeField]
        protected M4CorData corData;
        #region Get
        public abstract M4ObjectData ObjectData { get; }
        public abstract M4TransformSettingData TransformSettingData { get; }
        public abstract List<M4EventData> EventDatas { get; set; }

        #endregion
        #region Data
        public virtual M4CorData CorData
        {
            get
            {
                return corData;
            }
            set
            {
                corData = value;
            }
        }
        #endregion

        #region Active
        public virtual void SetActive(bool active)
        {
            // Method.GetComponent<ExposeToEditor> runs before activation, and its result is
            // discarded.
            Method.GetComponent<ExposeToEditor>(this.gameObject);
            this.gameObject.SetActive(active);

        }
        #endregion
        #region Hierachy上的顯示或隱藏
        public virtual void SetDisplayOnHierachy(bool active)
        {
            // The GameObject is activated before ExposeToEditor is handled; deactivating also
            // removes ExposeToEditor.
            gameObject.SetActive(active);
            if (active)
            {
                Method.GetComponent<ExposeToEditor>(gameObject);
            }
            else
            {
                gameObject.RemoveComponent<ExposeToEditor>();
            }
        }
        #endregion

    }
    public abstract class M4ObjectDataBase<T> : M4ObjectDataBase where T : M4ObjectData
    {
        public string TrackID;
        [SerializeField]
        protected T data;
        #region Get Set
        public T Data
        {
            get
            {
                // The sync runs on every read, so reads through Data are not free of side effects.
                M4TransformSettingComponent Editor = this.GetComponent<M4TransformSettingComponent>();
                if (Editor != null)
                {
                    Editor.UpdateTransformData();
                }
                return data;
            }
            set
            {
                data = value;
            }
        }
        public string ObjectID
        {
            get
            {
                // Null data gives "" rather than throwing.
                if (data == null) { return ""; }
                return data.object_id;
            }
        }
        public override M4ObjectData ObjectData
        {
            get
            {
                M4TransformSettingComponent Editor = this.GetComponent<M4TransformSettingComponent>();
                if (Editor != null)
                {
                    Editor.UpdateTransformData();
                }
                return data;
            }
        }

        public override M4TransformSettingData TransformSettingData
        {
            get
            {
                M4TransformSettingComponent Editor = this.GetComponent<M4TransformSettingComponent>();
                if (Editor != null)
                {
                    Editor.UpdateTransformData();
                }
                return data.transform_settings;
            }
        }
        /// <summary>
        /// Returns the data's own list, with no transform sync.
        /// </summary>
        public override List<M4EventData> EventDatas
        {
            get
            {
                return data.events;
            }
            set
            {
                data.events = value;
            }
        }
        #endregion
    }
}
