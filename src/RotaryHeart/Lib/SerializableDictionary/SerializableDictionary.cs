/*
 * Supporting types for inspector drawing of serializable dictionaries: a field-only attribute
 * storing an id string, a ScriptableObject with private serialized GameObject, Material and
 * AudioClip references, an empty serializable list-info class, and an abstract base holding one of
 * each.
 */
using System;
using UnityEngine;

#region SerializableDictionary
namespace RotaryHeart.Lib.SerializableDictionary {
    [AttributeUsage(AttributeTargets.Field)]
    public class IDAttribute : Attribute {
        /// <summary>
        /// Set only by the constructor and exposed read-only through Id.
        /// </summary>
        private string _id;
        public string Id {
            get { return _id; }
        }

        public IDAttribute(string id) {
            _id = id;
        }
    }

    public class RequiredReferences : ScriptableObject {
        [SerializeField]
        private GameObject _gameObject;
        [SerializeField]
        private Material _material;
        [SerializeField]
        private AudioClip _audioClip;
    }

    /// <summary>
    /// Class for storing reorderable lists information
    /// </summary>
    [Serializable]
    public class ReorderableList {
    }

    //Base class for drawing the dictionary on the inspector
    public abstract class DrawableDictionary {
        public ReorderableList reorderableList;
        public RequiredReferences reqReferences;
    }
}
#endregion
