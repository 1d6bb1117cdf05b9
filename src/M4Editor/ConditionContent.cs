/*
 * Serializable slot pairing a condition field type with a values index.
 */
namespace M4Editor
{
    using UnityEngine;
    [System.Serializable]
    public class ConditionContent : BaseContent
    {
        [Header("欄位類型")]
        public ConditionContentType contentType;
        [Header("values編號")]
        public int index;
    }
}
