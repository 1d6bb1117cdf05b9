/*
 * Types for the runtime editor's inspector: a contract that describes components, and the kinds of
 * project item.
 */
using System;

namespace Battlehub.RTEditor
{
	public interface IComponentDescriptor
	{
		string DisplayName { get; }

		Type ComponentType { get; }

		Type GizmoType { get; }

		object CreateConverter(ComponentEditor editor);

		PropertyDescriptor[] GetProperties(ComponentEditor editor, object converter);
	}

	/// <summary>
	/// The values combine as bits. Any is 7, which is Folder|Scene|Resource (1|2|4), and the
	/// exposed kinds add 8 (9 = 1+8, 12 = 4+8).
	/// </summary>
	public enum ProjectItemType
	{
		None = 0,
		Folder = 1,
		ExposedFolder = 9,
		Scene = 2,
		Resource = 4,
		ExposedResource = 12,
		Any = 7
	}

	public delegate void PropertyEditorCallback();
}
