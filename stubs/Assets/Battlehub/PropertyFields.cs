// Replacement of the Battlehub runtime editor's inspector fields (Battlehub.RTEditor), written from their callers: each row of a
// component editor gets the field its value type calls for, and the user's edit in it is the row's SetValue (one undo step).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Battlehub.RTEditor
{
    public partial class InspectorWindow
    {
        /// The editors map: prefabs holding a PropertyEditor<T>, each used for the rows of its T.
        public List<GameObject> EditorPrefabs = new List<GameObject>();

        internal GameObject EditorFor(Type type) => EditorPrefabs.FirstOrDefault(p => p.GetComponents<MonoBehaviour>().Any(c => EditedType(c.GetType()) == type));

        internal static Type EditedType(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(PropertyEditor<>)) return t.GetGenericArguments()[0];
            return null;
        }
    }

    public partial class ComponentEditor
    {
        private void AddField(PropertyDescriptor property)
        {
            var row = new GameObject(property.Label, typeof(RectTransform));
            row.transform.SetParent(transform, false);
            var type = property.MemberType;
            var value = property.GetValue();
            var prefab = GetComponentInParent<InspectorWindow>()?.EditorFor(type);
            if (prefab != null)
            {
                var editor = Instantiate(prefab, row.transform).GetComponents<MonoBehaviour>().First(c => InspectorWindow.EditedType(c.GetType()) == type);
                editor.GetType().GetMethod("Init").Invoke(editor, new object[] { property.Target, property.MemberInfo, property.Label, null, null });
            }
            else if (type == typeof(bool))
            {
                var toggle = row.AddComponent<Toggle>();
                toggle.SetIsOnWithoutNotify((bool)value);
                toggle.onValueChanged.AddListener(on => property.SetValue(on));
            }
            else if (type.IsEnum)
            {
                var dropdown = row.AddComponent<Dropdown>();
                dropdown.AddOptions(Enum.GetNames(type).ToList());
                dropdown.SetValueWithoutNotify(Array.IndexOf(Enum.GetValues(type), value));
                dropdown.onValueChanged.AddListener(i => property.SetValue(Enum.GetValues(type).GetValue(i)));
            }
            else if (Format(value, type) is string text)
            {
                var field = row.AddComponent<InputField>();
                field.SetTextWithoutNotify(text);
                field.onEndEdit.AddListener(typed =>
                {
                    if (TryParse(typed, type, out var parsed)) property.SetValue(parsed);
                    field.SetTextWithoutNotify(Format(property.GetValue(), type));
                });
            }
        }

        private static string Format(object value, Type type)
        {
            switch (value)
            {
                case Vector2 v: return string.Join(", ", v.x.ToString(CultureInfo.InvariantCulture), v.y.ToString(CultureInfo.InvariantCulture));
                case Vector3 v: return string.Join(", ", v.x.ToString(CultureInfo.InvariantCulture), v.y.ToString(CultureInfo.InvariantCulture), v.z.ToString(CultureInfo.InvariantCulture));
                case Color c: return string.Join(", ", new[] { c.r, c.g, c.b, c.a }.Select(f => f.ToString(CultureInfo.InvariantCulture)));
                case IConvertible conv: return conv.ToString(CultureInfo.InvariantCulture);
                case null: return type == typeof(string) ? "" : null;
                default: return null;
            }
        }

        private static bool TryParse(string text, Type type, out object value)
        {
            value = null;
            try
            {
                if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
                {
                    var n = text.Split(',').Select(p => float.Parse(p.Trim(), CultureInfo.InvariantCulture)).ToArray();
                    value = type == typeof(Vector2) ? new Vector2(n[0], n[1]) : type == typeof(Vector3) ? (object)new Vector3(n[0], n[1], n[2]) : new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
                }
                else value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (FormatException) { return false; }
            catch (IndexOutOfRangeException) { return false; }
            catch (OverflowException) { return false; }
        }
    }
}
