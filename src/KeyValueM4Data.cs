/*
 * Serializable dictionary from string keys to M4Data_Extension values.
 */
using System;

using UnityEngine;

[Serializable]
public class KeyValueM4Data : SerializableDictionary<string, M4Data_Extension>
{

}
