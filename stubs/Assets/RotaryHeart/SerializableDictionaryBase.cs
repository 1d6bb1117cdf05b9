// Replacement of RotaryHeart's serializable dictionary (SerializableDictionaryBase), written from its callers: a dictionary.
using System;
using System.Collections.Generic;

namespace RotaryHeart.Lib.SerializableDictionary
{
    [Serializable]
    public class SerializableDictionaryBase<TKey, TValue> : Dictionary<TKey, TValue> { }
}
