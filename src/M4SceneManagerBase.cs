using UnityEngine;
using System;
using System.Collections.Generic;
using Battlehub.RTEditor;
using M4Editor.Components;
using ConnectGroup;
using Connect.Games.galvovo;

public class M4SceneManagerBase: MultipleObjectsPoolBase
{
	public string CurSceneID;

	/// <summary>
	/// Looked up again on each access, so a change to CurSceneID takes effect at once;
	/// NotifyAllSceneObjs treats a null result as no scene.
	/// </summary>
	public M4SceneData CurSceneData
	{
		get
		{
			return _EditData.GetSceneData(CurSceneID);
		}
	}

	private RuntimeEditor _REditor;

	#region 縮寫

	protected M4EditorManager _Manager
	{
		get
		{
			return M4EditorManager.ins;
		}
	}

	protected SceneWindow _SceneView
	{
		get
		{
			return SceneWindow.Window;
		}
	}

	protected M4Data_Extension _EditData
	{
		get
		{
			return DataManager.ins.EditM4;
		}
		set
		{
			DataManager.ins.EditM4 = value;
		}
	}

	protected RuntimeEditor RuntimeEditor
	{
		get
		{
			// Resolved once through Method.GetInstance and cached in _REditor for later reads.
			if (_REditor == null)
			{
                _REditor = Method.GetInstance<RuntimeEditor>(true);
			}
			return _REditor;
		}
	}
    #endregion

    // 傳訊息給目前場景物件
    protected void NotifyAllSceneObjs(string methodName,object value = null)
    {
        //要傳的場景
        M4SceneData sceneData = CurSceneData;
        if(sceneData != null)
        {
            //傳給模組
            if(sceneData.modules != null)
            {
                for(int i=0,imax = sceneData.modules.Count; i<imax; i++)
                {
                    GameObject o = sceneData.modules[i].SceneObj;
                    // Unity's bool test skips entries whose object was never set or has been
                    // destroyed. DontRequireReceiver lets objects without a matching method ignore
                    // the message instead of logging an error.
                    if(o)
                    {
                        // A null value uses the overload that passes no argument.
                        if(value == null)
                        {
                            o.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
                        }
                        else
                        {
                            o.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
            //傳給元件
            if (sceneData.elements != null)
            {
                // Elements get the same message after all modules, in list order.
                for (int i = 0, imax = sceneData.elements.Count; i < imax; i++)
                {
                    GameObject o = sceneData.elements[i].SceneObj;
                    if (o)
                    {
                        if (value == null)
                        {
                            o.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
                        }
                        else
                        {
                            o.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
        }
    }

    // 生成選取用物件
    protected GameObject GenerateSelectableObject()
    {
        return Method.GenerateObject("", null);
    }
    
    /// <summary>
    /// The model is nested two levels below the pivot, under ZPosObj and then RotObj.
    /// </summary>
    protected void GenerateModel(GameObject modelPivot,GameObject prefab)
    {
        GameObject zPosObj = Method.GenerateObject("ZPosObj", modelPivot.transform);
        GameObject rotObj = Method.GenerateObject("RotObj", zPosObj.transform);
        GameObject model = Method.GenerateObject(prefab, rotObj.transform);//生成模型

        //設定動畫
        Animation anim = Method.GetComponentInChildren<Animation>(modelPivot);
        string ani = "";
        List<string> aniList = Method.GetAnimationNameList(model);
        // Takes the first looping clip, or else the first clip. For clips [idle, walk] with only
        // walk looping, walk is played; with none looping, idle is played.
        if(anim != null && aniList.Count > 0)
        {
            ani = aniList[0];
            for (int i = 0, imax = aniList.Count; i < imax; i++)
            {
                if (Method.IsLoopTypeClip(anim, aniList[i]))
                {
                    ani = aniList[i];
                    break;
                }
            }
            SimpleEnablePlayAni list = Method.GetComponent<SimpleEnablePlayAni>(anim.gameObject);
            list.PlayName = ani;
            // OnEnable is called directly so the chosen clip starts now rather than on the next
            // enable.
            list.OnEnable();
        }
    }
    /// <summary>
    /// Does nothing, and reports nothing, when modelPivot is null. Otherwise a missing WWW, bundle
    /// or main asset ends the call with a message to errorHandle, if one is given.
    /// </summary>
    protected void GenerateModel(GameObject modelPivot, WWW bundleWWW, Action<string> errorHandle = null)
    {
        if (modelPivot != null)
        {
            if (bundleWWW == null)
            {
                if (errorHandle != null)
                {
                    errorHandle("bundleWWW is null");
                }
                return;
            }
            else if (bundleWWW.assetBundle == null)
            {
                if (errorHandle != null)
                {
                    errorHandle("assetBundle is null");
                }
                return;
            }
            else if (bundleWWW.assetBundle.mainAsset == null)
            {
                if (errorHandle != null)
                {
                    errorHandle("mainAsset is null");
                }
                return;
            }

            GameObject zPosObj = Method.GenerateObject("ZPosObj", modelPivot.transform);
            GameObject rotObj = Method.GenerateObject("RotObj", zPosObj.transform);
            GameObject model = Method.GenerateObject(bundleWWW.assetBundle.mainAsset, rotObj.transform);//生成模型
            // Unload(false) releases the bundle but keeps the instantiated model and the assets
            // already loaded; after this the bundle cannot load further assets.
            bundleWWW.assetBundle.Unload(false);

            //設定動畫
            Animation anim = Method.GetComponentInChildren<Animation>(modelPivot);
            string ani = "";
            List<string> aniList = Method.GetAnimationNameList(model);
            if(anim != null && aniList.Count > 0)
            {
                ani = aniList[0];
                for (int i = 0, imax = aniList.Count; i < imax; i++)
                {
                    if (Method.IsLoopTypeClip(anim, aniList[i]))
                    {
                        ani = aniList[i];
                        break;
                    }
                }
                SimpleEnablePlayAni list = Method.GetComponent<SimpleEnablePlayAni>(anim.gameObject);
                list.PlayName = ani;
                list.OnEnable();
            }

            //切換材質shader
            ObjectMaterialTool.ChangeMaterialShaderToRightPlatform(modelPivot);
        }
    }
}
