/*
 * One selectable row for a SceneData that can be renamed. A toggle shows selection, a Text shows
 * the name, and an InputField takes its place while renaming. OnPointerClick turns clicks into
 * SelectEvent, DoubleClickEvent or a rename toggle. The owner changes selection in response to
 * these events.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace M4Editor
{
	public class SceneDataItem : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler
	{
		[SerializeField]
		protected Toggle toggle;
		[SerializeField]
		protected Image image;
		[SerializeField]
		protected Text text;
		[SerializeField]
		protected InputField inputField;
		[SerializeField]
		protected bool canEdit = true;

		// 當按下時
		public event Action<SceneDataItem> SelectEvent;
		// 當按兩下
		public event Action<SceneDataItem> DoubleClickEvent;

		/// <summary>
		/// TextChangeEvent(sceneObj, oldName, newName)
		/// </summary>
		public event Action<SceneDataItem, string, string> TextChangeEvent;

		public bool IsSelected
		{
			get { return toggle.isOn; }
			set { toggle.isOn = value; }
		}

		public string Text
		{
			get { return text.text; }
			set
			{
				text.text = value;
				// Sets the input without firing its change callbacks, so the label and the input
				// stay in step.
				inputField.SetTextWithoutNotify(value);
			}
		}

		public bool IsEditing
		{
			get { return inputField.gameObject.activeInHierarchy; }
			set
			{
				inputField.gameObject.SetActive(value);
				text.gameObject.SetActive(!value);
				if(value)
				{
					inputField.text = Text;
					inputField.ActivateInputField();
				}
				else
				{
					// A name with a slash or backslash is dropped: editing ends, but Text keeps
					// its old value and no event fires.
					if(inputField.text.Contains("/") || inputField.text.Contains("\\"))
						return;

					if(Text != inputField.text)
					{
						// Listeners get the old name before Text is overwritten.
						if(TextChangeEvent != null)
							TextChangeEvent(this, Text, inputField.text);
						Text = inputField.text;
					}
				}
			}
		}

		protected SceneData sceneData;
		public SceneData SceneData
		{
			get { return sceneData; }
			set
			{
				// Reads value.thumbnail, so value must not be null.
				image.sprite = value.thumbnail;
				sceneData = value;
			}
		}

		float time = 0;
		void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
		{
			// An unselected item only asks to be selected. For a selected item, a click less than
			// 0.5 s after the previous one counts as a double-click, as with clicks at 1.0 s and
			// 1.3 s; a slower click toggles rename mode when canEdit is set.
			if(IsSelected)
			{
				if(Time.time - time < 0.5f) //雙擊
				{
					if(DoubleClickEvent != null)
						DoubleClickEvent(this);
				}
				else
				{
					if(canEdit)
						IsEditing = !IsEditing;
				}
			}
			else
			{
				if(SelectEvent != null)
					SelectEvent(this);
			}
			// Every click is timed, including the one that selects, so a quick second click opens
			// the item.
			time = Time.time;
		}

		public void Clear()
		{
			// Clear keeps the GameObject; Delete also destroys it.
			sceneData.Clear();
			sceneData = null;
		}

		public void Delete()
		{
			sceneData.Delete();
			sceneData = null;
			Destroy(gameObject);
		}


		
		// 拖曳事件
		public event Action<SceneDataItem> BeginDragEvent;

		void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
		{
			if(BeginDragEvent != null)
				BeginDragEvent(this);
		}

		void IDragHandler.OnDrag(PointerEventData eventData)
		{
		}

	}
}
