/*
 * Defines an asset type holding a three-level serializable dictionary: string keys map to Example,
 * whose int-keyed dictionary maps to NestedExample, whose QueryTriggerInteraction-keyed dictionary
 * maps to strings.
 */
using System;
using UnityEngine;
using RotaryHeart.Lib.SerializableDictionary;

namespace RotaryHeart.Lib {
    [CreateAssetMenu(fileName = "NestedDB.asset", menuName = "Nested DB")]
    public class NestedDB : ScriptableObject {
        [SerializeField]
        [SerializableDictionary.ID("id")]
        public MainDict nested;
    }

    [Serializable]
    public class Example {
        public string id;
        public QueryTriggerInteraction enumVal;
        public NestedDict nestedData;
    }

    [Serializable]
    public class NestedExample {
        public GameObject prefab;
        public float speed;
        public Color color;
        public Nested2Dict deepNested;
    }

    [Serializable]
    public class MainDict : SerializableDictionaryBase<string, Example> {}

    [Serializable]
    public class NestedDict : SerializableDictionaryBase<int, NestedExample> {}

    [Serializable]
    public class Nested2Dict : SerializableDictionaryBase<QueryTriggerInteraction, string> {}
}
