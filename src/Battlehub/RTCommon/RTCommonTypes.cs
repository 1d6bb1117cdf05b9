/*
 * Shared delegates, enums and small interfaces for the runtime editor's common layer, covering
 * selection, undo, pivots, tools, windows and bounds. None of these types holds state or logic of
 * its own.
 */
using UnityEngine;

namespace Battlehub.RTCommon
{
	public delegate bool ApplyCallback(Record record);

	public delegate void BeginDragEventHandler();

	public enum BoundsType
	{
		Any,
		Mesh,
		SkinnedMesh,
		Custom,
		None,
		Sprite
	}

	public delegate void DropEventHandler();

	public delegate void ExposeToEditorChangeEvent<T>(ExposeToEditor obj, T oldValue, T newValue);

	public delegate void ExposeToEditorEvent(ExposeToEditor obj);

	public enum ExposeToEditorObjectType
	{
		Undefined,
		EditorMode,
		PlayMode
	}

	public delegate void GameCameraEvent();

	public interface IGL
	{
		void Draw(int cullingMask);
	}

	internal interface IPivot
	{
		Vector3 GetPivotOffset { get; }
	}

	internal interface IRuntimeUndo
	{
		void OnBeginRegisterCreateObject();

		void OnRegisterCreateObject();

		void OnBeginDestroyObject();

		void OnDestroyObject();
	}

	public delegate void PurgeCallback(Record record);

	/// <summary>
	/// SceneView and GameView are separate bits (1 and 2). Any is -1, which has every bit set in
	/// two's complement, so Any &amp; SceneView is 1 and Any &amp; GameView is 2.
	/// </summary>
	public enum RTLayer
	{
		None = 0,
		SceneView = 1,
		GameView = 2,
		Any = -1
	}

	public delegate void RuntimeEditorEvent();

	public enum RuntimePivotMode
	{
		Center,
		Pivot
	}

	public enum RuntimePivotRotation
	{
		Local,
		Global
	}

	public delegate void RuntimeSelectionChanged(Object[] unselectedObjects);

	/// <summary>
	/// A field of this type defaults to None, the zero value.
	/// </summary>
	public enum RuntimeTool
	{
		None,
		Move,
		Rotate,
		Scale,
		View
	}

	public delegate void RuntimeToolsEvent();

	public delegate void RuntimeUndoEventHandler();

	public enum RuntimeWindowType
	{
		None,
		GameView,
		SceneView,
		Hierarchy,
		ProjectTree,
		Resources,
		Inspector,
		Event,
		Other
	}

	public enum SnappingMode
	{
		BoundingBox,
		Vertex
	}

	public delegate void SpawnPrefabChanged(GameObject oldPrefab);
}
