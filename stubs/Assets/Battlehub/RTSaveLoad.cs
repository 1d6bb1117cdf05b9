// Replacement of the Battlehub runtime editor's Battlehub.RTSaveLoad (an in-memory project tree), written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Battlehub.RTSaveLoad
{
    /// <summary>
    /// ProjectManager keeps a project tree in memory under an "Assets" root. CreateFolder remembers
    /// each new folder's path of names, and LoadProject recreates those folders where they are
    /// missing. AddM4ObjectResources adds an item for each non-null object that passes the filter,
    /// holding a copy that, for a GameObject, is inactive and parented under the manager. Delete
    /// detaches items and destroys their copies, and every callback runs before the method returns.
    /// </summary>
    public class ProjectItem
    {
        public string Name;
        public string Ext = "";
        public bool IsFolder;
        public ProjectItem Parent;
        public List<ProjectItem> Children;
        internal Object Resource;

        public string NameExt => Name + Ext;
        public bool IsScene => Ext == ".rtscene";

        public void AddChild(ProjectItem item)
        {
            if (Children == null) Children = new List<ProjectItem>();
            item.Parent = this;
            Children.Add(item);
        }
    }

    public class ProjectPayload { }
    public class ProjectPayload<T> { }
    public class StoragePayload<T1, T2> { }
    public class RuntimeShaderInfo { }

    public interface IProjectManager
    {
        ProjectItem Project { get; }

        void AddM4ObjectResources(ProjectItem folder, Object[] objects, bool includingDependencies, Func<Object, bool> filter, ProjectManagerCallback<ProjectItem[]> callback);
    }

    public static class Dependencies
    {
        private static IProjectManager projectManager;

        public static IProjectManager ProjectManager
        {
            get
            {
                if (projectManager as Object == null) projectManager = Object.FindObjectOfType<ProjectManager>();
                return projectManager;
            }
        }
    }

    /// The project: a tree of folders under "Assets" whose resource items keep an inactive copy of the objects added.
    public class ProjectManager : MonoBehaviour, IProjectManager
    {
        public ProjectItem Project { get; } = new ProjectItem { Name = "Assets", IsFolder = true, Children = new List<ProjectItem>() };

        private readonly List<string[]> savedFolders = new List<string[]>();

        public void CreateFolder(string name, ProjectItem parent, ProjectManagerCallback<ProjectItem> callback)
        {
            var folder = new ProjectItem { Name = name, IsFolder = true, Children = new List<ProjectItem>() };
            parent.AddChild(folder);
            var path = new List<string> { name };
            for (var p = parent; p != Project; p = p.Parent) path.Insert(0, p.Name);
            savedFolders.Add(path.ToArray());
            callback?.Invoke(folder);
        }

        /// Opening the editor loads the project: the folders it was saved with come back if they were deleted.
        public void LoadProject()
        {
            foreach (var path in savedFolders)
            {
                var current = Project;
                foreach (var name in path)
                {
                    var next = current.Children.FirstOrDefault(c => c.IsFolder && c.Name == name);
                    if (next == null) current.AddChild(next = new ProjectItem { Name = name, IsFolder = true, Children = new List<ProjectItem>() });
                    current = next;
                }
            }
        }

        public void AddM4ObjectResources(ProjectItem folder, Object[] objects, bool includingDependencies, Func<Object, bool> filter, ProjectManagerCallback<ProjectItem[]> callback)
        {
            var added = new List<ProjectItem>();
            foreach (var obj in objects.Where(o => o != null && (filter == null || filter(o))))
            {
                var copy = Instantiate(obj);
                copy.name = obj.name;
                if (copy is GameObject go)
                {
                    go.SetActive(false);
                    go.transform.SetParent(transform, false);
                }
                var item = new ProjectItem { Name = obj.name, Ext = obj is GameObject ? ".prefab" : ".asset", Resource = copy };
                folder.AddChild(item);
                added.Add(item);
            }
            callback?.Invoke(added.ToArray());
        }

        public void GetOrCreateObjects(ProjectItem[] items, ProjectManagerCallback<ProjectItemObjectPair[]> callback) =>
            callback?.Invoke(items.Select(i => new ProjectItemObjectPair(i, i.Resource)).ToArray());

        public void Delete(ProjectItem[] items, ProjectManagerCallback callback)
        {
            foreach (var item in items)
            {
                item.Parent?.Children.Remove(item);
                item.Parent = null;
                if (item.Resource != null) Destroy(item.Resource);
            }
            callback?.Invoke();
        }
    }
}
