// Replacement of the Battlehub runtime editor's project views (Battlehub.RTEditor), written from their callers: the project tree
// lists the folders under "Assets" at its start, the folder view lists the selected folder's items, and an item dragged out and dropped
// gives a live copy of its resource and tells NotificationTool "OnDragSpawnComplete", as the project's change of Battlehub does.
using System.Linq;
using Battlehub.RTCommon;
using Battlehub.RTSaveLoad;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Battlehub.RTEditor
{
    public class ProjectFolderView : RuntimeEditorWindow
    {
        public ProjectTreeWindow Tree;

        protected override void AwakeOverride() => WindowType = RuntimeWindowType.Resources;

        /// Shows one row per item of the tree's selected folder.
        public void Show(ProjectItem folder)
        {
            foreach (Transform row in transform) Destroy(row.gameObject);
            foreach (var item in folder?.Children ?? Enumerable.Empty<ProjectItem>())
            {
                var row = new GameObject(item.NameExt, typeof(RectTransform));
                row.transform.SetParent(transform, false);
                row.AddComponent<Text>().text = item.Name;
                row.AddComponent<ProjectItemView>().Item = item;
            }
        }
    }

    public class ProjectItemView : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public ProjectItem Item;
        private GameObject spawned;

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (Item.IsFolder || Item.Resource == null) return;
            spawned = Instantiate(Item.Resource) as GameObject;
            if (spawned == null) return;
            spawned.name = Item.Name;
            spawned.SetActive(true);
        }

        public void OnDrag(PointerEventData eventData) { }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (spawned == null) return;
            NotificationTool.ins.SendData("OnDragSpawnComplete", spawned);
            spawned = null;
        }
    }

    public partial class ProjectTreeWindow
    {
        public ProjectFolderView FolderView;

        /// Lists the project's folders under "Assets" once the project is there; clicking a row opens it in the folder view.
        private void Start()
        {
            FolderView.Tree = this;
            var project = (ProjectManager)Dependencies.ProjectManager;
            var assets = project.Project.Children.First(c => c.NameExt == "Assets");
            foreach (var folder in assets.Children)
            {
                var row = new GameObject(folder.Name, typeof(RectTransform));
                row.transform.SetParent(transform, false);
                row.AddComponent<Text>().text = folder.Name;
                row.AddComponent<ProjectFolderRow>().FolderName = folder.Name;
            }
        }
    }

    public class ProjectFolderRow : MonoBehaviour, IPointerClickHandler
    {
        public string FolderName;

        /// The folder is looked up when clicked, as the project may have been loaded again since.
        public void OnPointerClick(PointerEventData eventData)
        {
            var tree = GetComponentInParent<ProjectTreeWindow>();
            var assets = Dependencies.ProjectManager.Project.Children.First(c => c.NameExt == "Assets");
            tree.SelectedFolder = assets.Children.FirstOrDefault(c => c.Name == FolderName);
            tree.FolderView.Show(tree.SelectedFolder);
        }
    }
}
