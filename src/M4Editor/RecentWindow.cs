/*
 * Fills a panel with one SceneDataItem per recent entry from DataManager and handles choosing
 * among them. Init restarts the _Init coroutine, which clears old items, loads each entry's
 * preview image one at a time, then adds its item. Items are tracked in a dictionary keyed by
 * activity, interaction and text, and Clear walks that dictionary to destroy them. A single click
 * selects an item; a double-click asks M4EditorManager to open that interaction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace M4Editor
{
	public class RecentWindow : MonoBehaviour
	{
		[SerializeField]
		protected SceneDataItem sceneDataItemPrefab;
		[SerializeField]
		protected Transform panel;

		protected SceneDataItem selection;
		public SceneDataItem Selection
		{
			get { return selection; }
			set
			{
				// The previous item is deselected before the new one is marked, so only one item
				// stays selected.
				if(selection != value)
				{
					if(selection != null)
						selection.IsSelected = false;
					selection = value;
					selection.IsSelected = true;
				}
			}
		}

		private Dictionary<string, SceneDataItem> sceneDataItemDict = new Dictionary<string, SceneDataItem>();

	    public void Init()
	    {
			// Stopping first keeps two fill passes from running at once and adding items twice.
			StopAllCoroutines();
			StartCoroutine(_Init());
		}

	    IEnumerator _Init()
	    {
			Clear();
			var seq = DataManager.ins.GetRecentSequence();
			if(seq != null)
			for (int i = seq.Count - 1; i >= 0; i--) // 由後往前 最新的在最上面
			{
				if(seq[i] != null)
				{
					bool waitForImage = true;
					if(!string.IsNullOrEmpty(seq[i].ViewImageScene))
					{
						// Frames are yielded until the image callback clears waitForImage. If the
						// request reports an error at once, the entry is added without waiting and
						// keeps any ViewImage it already had.
						if(WWWMethod.NewRequest(seq[i].ViewImageSavePath).GetImage(
							(UnityEngine.Texture2D value) =>
							{
								if(value != null)
									seq[i].ViewImage = value;
								waitForImage = false;
							}
						).HasError)
						{
							Debug.LogWarning("沒有截圖 : " + seq[i].InteractiveID);
							waitForImage = false;
						}
						else
						while(waitForImage)
						{
							yield return null;
						}
					}

					AddSceneDataItem(new SceneData(
						seq[i].EventID, 
						seq[i].InteractiveID,
						seq[i].interactive_title,
						Method.ConvertTextureToSprite(seq[i].ViewImage)
					));
				}
			}
		}

	    public void AddSceneDataItem(SceneData sceneData)
	    {
			var dataitem = Instantiate(sceneDataItemPrefab);
			dataitem.transform.SetParent(panel, false);
			dataitem.transform.SetSiblingIndex(0);
			dataitem.SceneData = sceneData;
			dataitem.Text = sceneData.sceneId;
			dataitem.SelectEvent += SelectScene;
			dataitem.DoubleClickEvent += OpenScene;

			string key = sceneData.activity + "_" + sceneData.interaction + "_" + dataitem.Text;
			// A repeated key is logged and not added to the dictionary.
			if(sceneDataItemDict.ContainsKey(key))
			{
				NGUIDebug.Log("Dictionary already has key : " + key);
				return;
			}
			sceneDataItemDict.Add(key, dataitem);
		}

		protected void SelectScene(SceneDataItem item)
		{
			Selection = item;
		}

		protected void OpenScene(SceneDataItem item)
		{
			M4EditorManager.ins.ShowMessage("取得互動資料中");
			M4EditorManager.ins.OpenInteractive(item.SceneData.activity, item.SceneData.interaction, item.SceneData.sceneId);
		}

		public void Clear()
		{
			foreach (var item in sceneDataItemDict.Values)
			{
				item.Clear();
				Destroy(item.gameObject);
			}
			sceneDataItemDict.Clear();
	    }
	}
}
