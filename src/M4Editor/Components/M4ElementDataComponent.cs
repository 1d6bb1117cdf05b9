/*
 * Exposes the text, image and col parts of an M4ElementData as properties, and creates the data
 * and its event list on demand before EventDatas is read or replaced. Reading EventDatas therefore
 * never yields a null list.
 */
using M4Editor.EventEditor;
using System.Collections.Generic;

namespace M4Editor.Components
{
    public class M4ElementDataComponent :
    M4ObjectDataBase<M4ElementData>
    {
        public M4ElementTextData ElementTextData
        { get { return data.text; } }
        public M4ElementImageData ElementImageData
        { get { return data.image; } }
        public M4ElementColData ElementColData
        { get { return data.col; } }

        public override List<M4EventData> EventDatas
        {
            get
            {
                CheckData();
                return data.events;
            }
            set {
                CheckData();
                base.EventDatas = value;
            }
        }
        /// <summary>
        /// Creates an empty M4ElementData when data is null, then an empty events list when that is
        /// null. Both accessors of EventDatas call it first.
        /// </summary>
        void CheckData()
        {
            if (data == null)
            {
                data = new M4ElementData();
            }
            if (data.events == null)
            {
                data.events = new List<M4EventData>();
            }
        }
    }
}
