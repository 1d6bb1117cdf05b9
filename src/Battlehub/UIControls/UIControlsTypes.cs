/*
 * Delegates, enums and a handler interface for focus updates, used by the list and tree UI
 * controls.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Battlehub.UIControls
{
	public delegate void DataBindAction(RectTransform container, object item);

	/// <summary>
	/// Extends IEventSystemHandler, so the Unity event system can find components that implement
	/// this interface and call OnUpdateFocused on them.
	/// </summary>
	public interface IUpdateFocusedHandler : IEventSystemHandler
	{
		void OnUpdateFocused(BaseEventData eventData);
	}

	public enum ItemDropAction
	{
		None,
		SetLastChild,
		SetPrevSibling,
		SetNextSibling
	}

	public delegate void ItemEventHandler(ItemContainer sender, PointerEventData eventData);

	public delegate void PopupWindowAction(PopupWindowArgs args);

	public delegate void RectTransformChanged();

	public delegate void VirtualizingItemEventHandler(VirtualizingItemContainer sender, PointerEventData eventData);

	public enum VirtualizingMode
	{
		Horizontal,
		Vertical
	}
}
