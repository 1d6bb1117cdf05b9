/*
 * A string-to-string dictionary that Unity can serialize, used for StringOptionEditor's serialized
 * keyValuePairs.
 */
using System;
using UnityEngine;
using RotaryHeart.Lib.SerializableDictionary;

namespace M4Editor.StringPropertyEditor
{
    [Serializable]
    public class StringOptionDictionary : SerializableDictionaryBase<String,String> {  }
}
