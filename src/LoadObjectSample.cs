/*
 * Pressing a key builds a test cube that carries module data, transform settings and a sphere to
 * show when the target is lost. It then registers the cube as a project resource in a fixed
 * folder. Once the project manager reports the added items, the scene copies are destroyed and the
 * stored items are fetched back as objects whose names are logged. Start caches the project
 * manager, and Unity runs it before the first Update can call Load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Battlehub.UIControls;
using Battlehub.RTCommon;
using Battlehub.RTSaveLoad;
using System;
using System.Linq;
using System.Collections.Generic;
using M4Editor.Components;

public class LoadObjectSample : MonoBehaviour
{
    /// <summary>
    /// Polled each frame in Update through InputController; F2 by default.
    /// </summary>
    public KeyCode AddAssetBundleKey = KeyCode.F2;

    private IProjectManager m_projectManager;

    private void Start()
    {
        m_projectManager = Dependencies.ProjectManager;
    }

    private void Load()
    {
        //離線場景用的方式
        M4ModuleData testData1 = new M4ModuleData();
        M4TransformSettingData transform = new M4TransformSettingData();
        transform.pivot_on_target = new Vector3(2, 2, 2);
        transform.position = new Vector3(2, 2, 2);
        transform.scale = new Vector3(2, 2, 2);
        testData1.transform_settings = transform;

        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.name = "Cube";
        cube.layer = 10;
        M4ModuleDataComponent comp = cube.AddComponent<M4ModuleDataComponent>();
        comp.Data = testData1;

        GameObject onlost = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        onlost.name = cube.name + "(on lost target)";
        onlost.layer = 9;
        // The transform component goes on the cube, not the sphere; the sphere is only referenced
        // as the object shown in the lost-target state.
        M4Editor.Components.M4TransformSettingComponent tcomp = cube.AddComponent<M4Editor.Components.M4TransformSettingComponent>();
        tcomp.displayOnLostGameObject = onlost;    //失敗狀態物件

        List<UnityEngine.Object> objects = new List<UnityEngine.Object>();
        objects.Add(cube);
        // The folder is looked up through the concrete ProjectManager, so this cast throws if
        // Dependencies supplies another IProjectManager implementation.
        ProjectItem folder = ((ProjectManager)Dependencies.ProjectManager).GetProjectItem("Assets/模組-3D");
        // The filter accepts every object. The callback runs after the resources have been added,
        // and only then are the scene copies destroyed.
        m_projectManager.AddM4ObjectResources(folder, objects.ToArray(), true, (Func<UnityEngine.Object, bool>)(o => true),
            (ProjectManagerCallback<ProjectItem[]>)(addedItems =>
            {
                for (int i = 0; i < objects.Count; ++i)
                {
                    UnityEngine.Object.Destroy(objects[i]);
                    UnityEngine.Object.Destroy(onlost);
                }

                ((ProjectManager)m_projectManager).GetOrCreateObjects((ProjectItem[])addedItems, (ProjectManagerCallback<ProjectItemObjectPair[]>)(objPairs =>
                {
                    foreach (ProjectItemObjectPair to in objPairs)
                    {
                        UnityEngine.Debug.Log(((GameObject)to.Object).name);
                    }
                }));
            }));
    }

    private void Update()
    {
        if (InputController.GetKeyDown(AddAssetBundleKey))
        {
            Load();
        }
    }
}
