/*
 * Wraps project items for the runtime editor and the save/load layer. ProjectItemWrapper keeps a
 * Unity object's name in step with the item it holds, and ProjectItemObjectPair sorts an
 * item/object pair into none, scene object, scene, folder or resource. The extension methods clear
 * a project's items depth-first and resolve a slash-separated path to an item.
 */
using System;
using Battlehub.RTEditor;
using Battlehub.RTCommon;

namespace Battlehub.RTSaveLoad
{
    /// <summary>
    /// Marker type: a pair with no item whose Object is a NoneItem counts as the none entry.
    /// </summary>
    public class NoneItem : ProjectItemWrapper
    {
        public NoneItem()
        {

        }
    }

    public class ProjectItemWrapper : UnityEngine.ScriptableObject
    {
        [NonSerialized]
        private ProjectItem m_projectItem;
        public ProjectItem ProjectItem
        {
            get { return m_projectItem; }
            // Setting the item also renames this Unity object, to "None" for null or to the item's
            // Name otherwise.
            set
            {
                m_projectItem = value;
                if(m_projectItem == null)
                {
                    name = "None";
                }
                else
                {
                    name = m_projectItem.Name;
                }
            }
        }

        public bool IsNone
        {
            get { return ProjectItem == null; }
        }

        public bool IsScene
        {
            get { return !IsNone && ProjectItem.IsScene; }
        }

        public bool IsFolder
        {
            get { return !IsNone && ProjectItem.IsFolder; }
        }
    }

    public class ProjectItemObjectPair
    {
        public ProjectItem ProjectItem { get; private set; }
        public UnityEngine.Object Object { get; private set; }

        /// <summary>
        /// With no item and a null Object, a pair is neither none nor a scene object, so every flag
        /// below is false.
        /// </summary>
        public bool IsNone
        {
            get { return ProjectItem == null && Object is NoneItem; }
        }

        public bool IsSceneObject
        {
            get { return ProjectItem == null && !(Object is NoneItem) && Object != null; }
        }

        public bool IsScene
        {
            get { return !IsNone && ProjectItem != null && ProjectItem.IsScene; }
        }

        public bool IsFolder
        {
            get { return !IsNone && ProjectItem != null && ProjectItem.IsFolder; }
        }

        /// <summary>
        /// A resource is an item that is neither folder nor scene; with a null item, IsScene,
        /// IsFolder and IsResource are all false.
        /// </summary>
        public bool IsResource
        {
            get { return !IsNone && ProjectItem != null && !ProjectItem.IsFolder && !ProjectItem.IsScene; }
        }

        public ProjectItemObjectPair(ProjectItem projectItem, UnityEngine.Object obj)
        {
            ProjectItem = projectItem;
            Object = obj;
        }
    }

    public class StoragePayload<T>
    {
        public T Path { get; private set; }
        public StoragePayload(T path)
        {
            Path = path;
        }
    }

    public static class ProjectManagerExt
    {
        /// <summary>
        /// Deletes each subtree under the project bottom-up before its root; does nothing when no
        /// project tree window is open.
        /// </summary>
        public static void ClaerProjectItem(this Battlehub.RTSaveLoad.ProjectManager manager)
        {
            ProjectTreeWindow projectTreeWindow = (ProjectTreeWindow)RuntimeEditorApplication.GetWindow(RuntimeWindowType.ProjectTree);
            if (projectTreeWindow == null)
            {
                return;
            }

            projectTreeWindow.SelectedFolder = Dependencies.ProjectManager.Project;
            // Copied to an array so the loop walks a fixed snapshot even if Delete changes
            // Children.
            ProjectItem[] projectItems = manager.Project.Children.ToArray();
            for (int i = 0; i < projectItems.Length; ++i)
            {
                DeleteItem(manager, projectItems[i]);
                manager.Delete(new[] { projectItems[i] }, null);
            }
        }

        /// <summary>
        /// Deletes the descendants of projectItem deepest first, but not projectItem itself, which
        /// the caller deletes; null Children ends the recursion.
        /// </summary>
        private static void DeleteItem(this ProjectManager manager, ProjectItem projectItem)
        {
            if (projectItem.Children != null)
            {
                var children = projectItem.Children.ToArray();
                for (int i = 0; i < children.Length; ++i)
                {
                    DeleteItem(manager, children[i]);
                    manager.Delete(new[] { children[i] }, null);
                }
            }
        }

        /// <summary>
        /// Resolves "A/b.x" below the project root: "A" is matched by NameExt among the root's
        /// children, then "b.x" among A's; if several children match, the last one wins.
        /// </summary>
        public static ProjectItem GetProjectItem(this Battlehub.RTSaveLoad.ProjectManager manager, string path)
        {
            var current = manager.Project;
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length; ++i)
            {
                var part = parts[i];
                foreach (var childItem in current.Children.ToArray())
                {
                    if (childItem.NameExt == part)
                    {
                        current = childItem;
                    }
                }

                // A segment with no matching child leaves current unchanged, which normally fails
                // this check.
                if (current.NameExt != part)
                {
                    throw new NullReferenceException("Path is not correct.");
                }
            }
            return current;
        }
    }
}
