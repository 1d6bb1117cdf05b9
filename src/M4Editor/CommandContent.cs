/*
 * Serializable BaseContent subclass adding a CommandContentType value and an integer index.
 */
using UnityEngine;

namespace M4Editor
{
    [System.Serializable]
    public class CommandContent : BaseContent
    {
        [Header("欄位類型")]
        public CommandContentType contentType;

        [Header("值對應List的欄位")]
        public int index;
    }
}
