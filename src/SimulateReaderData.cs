/*
 * Captures an NGUI panel hierarchy into serializable lists and rebuilds it from them.
 * UpdateUIToData walks the children of DataPanel and sorts each one into image, text or
 * plain-object data, collecting the textures, atlases and fonts they use into shared resource
 * tables, and then lets go of DataPanel. GenerateUI needs DataPanel assigned again, for example
 * through SetResources. It restores the panel settings, then builds each entry's object, parent
 * link, widget, collider, button and panel in list order. Clear tears down every created object
 * and empties the lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SimulateReaderData : SimulateReaderGeneratorBase
{
    /// <summary>
    /// Not serialized; taken from the panel's name on capture and written back to it on generation.
    /// </summary>
    [NonSerialized]public string Name;

    /// <summary>
    /// An object goes into exactly one list, with image taking precedence over text and text over
    /// plain object.
    /// </summary>
    public List<SimulateReaderValueBase> EmptyObjData    = new List<SimulateReaderValueBase>();
    public List<SimulateReaderImage>     ImageData       = new List<SimulateReaderImage>();
    public List<SimulateReaderText>      TextData        = new List<SimulateReaderText>();

    /// <summary>
    /// Entries refer to these tables by index, so the table order must match between capture and
    /// generation.
    /// </summary>
    public List<Texture>                 Images          = new List<Texture>();
    public List<UIAtlas>                 Atlases         = new List<UIAtlas>();
    public List<Font>                    Fonts           = new List<Font>();

    public SimulateReaderPanel Panel;

    /// <summary>
    /// A null list leaves its table untouched, and a non-null one clears the table and refills it
    /// through CopyListToList; DataPanel is replaced in every case.
    /// </summary>
    public void SetResources(Transform dataPanel, List<Texture> images = null, List<UIAtlas> atlases = null, List<Font> fonts = null)
    {
        this.DataPanel = dataPanel;

        if (images != null)
        {
            this.Images.Clear();
            this.CopyListToList(images, ref this.Images);
        }

        if (atlases != null)
        {
            this.Atlases.Clear();
            this.CopyListToList(atlases, ref this.Atlases);
        }

        if (fonts != null)
        {
            this.Fonts.Clear();
            this.CopyListToList(fonts, ref this.Fonts);
        }
    }

    public void UpdateUIToData()
    {
        if (this.DataPanel == null)
        {
            Debug.LogError("DataPanel = null");

            return;
        }

        // Removing index 0 as many times as the list had entries empties it; old entries are
        // dropped without Clear, so objects they generated stay in the scene.
        for (int i = 0, max = this.EmptyObjData.Count; i < max; i++)
        {
            this.EmptyObjData[0] = null;

            this.EmptyObjData.RemoveAt(0);
        }

        for (int i = 0, max = this.ImageData.Count; i < max; i++)
        {
            this.ImageData[0] = null;

            this.ImageData.RemoveAt(0);
        }

        for (int i = 0, max = this.TextData.Count; i < max; i++)
        {
            this.TextData[0] = null;

            this.TextData.RemoveAt(0);
        }

        this.Name = this.DataPanel.name;

        JsonSimulateReaderDefine.CheckUIPanel(this.DataPanel, ref this.Panel);

        var childs = new List<Transform>();

        // The true argument includes inactive children; the root that GetComponentsInChildren also
        // returns is removed so it is not captured as a child.
        this.DataPanel.GetComponentsInChildren(true, childs);

        if (childs.Contains(this.DataPanel))
        {
            childs.Remove(this.DataPanel);
        }

        // Each pass classifies and removes the front child, so i only counts passes.
        for (int i = 0, max = childs.Count; i < max; i++)
        {
            if (this.CheckImageType(childs[0]))
            {
                childs.RemoveAt(0);
            }
            else if (this.CheckTextType(childs[0]))
            {
                childs.RemoveAt(0);
            }
            else
            {
                this.UpdateBaseObjData(childs[0]);

                childs.RemoveAt(0);
            }
        }

        // Releasing the panel here means GenerateUI needs DataPanel set again before it can run.
        this.DataPanel = null;
    }

    /// <summary>
    /// A sprite or texture widget makes the object an image entry, whose atlas or texture is added
    /// to the shared tables if it is new.
    /// </summary>
    bool CheckImageType(Transform targetObj)
    {
        if (targetObj.GetComponent<UISprite>() != null || targetObj.GetComponent<UITexture>() != null)
        {
            var newData = new SimulateReaderImage();

            newData.UpdateUIToData(targetObj, ref this.Atlases, ref this.Images);

            this.ImageData.Add(newData);

            return true;
        }

        return false;
    }

    bool CheckTextType(Transform targetObj)
    {
        if (targetObj.GetComponent<UILabel>() != null)
        {
            var newData = new SimulateReaderText();

            newData.UpdateUIToData(targetObj, ref this.Fonts);

            this.TextData.Add(newData);

            return true;
        }

        return false;
    }

    void UpdateBaseObjData(Transform targetObj)
    {
        var newData = new SimulateReaderValueBase();

        newData.UpdateUIToData(targetObj);

        this.EmptyObjData.Add(newData);
    }

    public void GenerateUI()
    {
        if (this.DataPanel == null)
        {
            Debug.LogError("DataPanel = null");

            return;
        }

        // The root takes the captured name and is passed to AddToObjDic under it before any entry
        // is built.
        this.DataPanel.name = this.Name;

        this.AddToObjDic(this.Name, this.DataPanel.gameObject);

        if (this.Panel != null)
        {
            this.Panel.Clear();
            this.Panel.Init(this.DataPanel.gameObject);
        }

        // Lists are built in a fixed order of plain objects, images and texts; CombineString forms
        // the fallback name from the list name and index.
        for (int i = 0, max = this.EmptyObjData.Count; i < max; i++)
        {
            this.UpdateUI(this.EmptyObjData[i], CombineString("EmptyObjData", i), i);
        }

        for (int i = 0, max = this.ImageData.Count; i < max; i++)
        {
            this.UpdateUI(this.ImageData[i], CombineString("ImageData", i), i);
        }

        for (int i = 0, max = this.TextData.Count; i < max; i++)
        {
            this.UpdateUI(this.TextData[i], CombineString("TextData", i), i);
        }
    }

    /// <summary>
    /// Reuses the entry's UIObj or creates one under DataPanel, named after the entry or the
    /// fallback, and moves it under its parent when that name resolves. The entry then applies
    /// itself, after which collider, button and panel are each cleared and rebuilt, so repeated
    /// generation does not stack components.
    /// </summary>
    protected void UpdateUI(SimulateReaderValueBase target, string name, int dataIndex)
    {
        if (target != null)
        {
            if (target.UIObj == null)
            {
                if (string.IsNullOrEmpty(target.Name))
                {
                    target.UIObj = this.GenerateUIObj(name, this.DataPanel);
                }
                else
                {
                    target.UIObj = this.GenerateUIObj(target.Name, this.DataPanel);
                }
            }

            if (!string.IsNullOrEmpty(target.ParentName))
            {
                // A parent name that does not resolve leaves the object where it is.
                GameObject fatherObj = this.GetUIObj(target.ParentName);

                if (fatherObj != null)
                {
                    this.SetTransform(target.UIObj, fatherObj.transform);
                }
            }

            target.DataIndex = dataIndex;

            target.UpdateUI(this);

            if (target.Col != null)
            {
                target.Col.Clear();
                target.Col.Init(target);
            }

            if (target.Btn != null)
            {
                target.Btn.Clear();

                var sendTarget = this.GetUIObj(target.Btn.SendTargetName);

                if (sendTarget == null)
                {
                    sendTarget = GameObject.Find(target.Btn.SendTargetName);
                }

                target.Btn.Init(sendTarget, target);
            }

            if (target.Panel != null) if (this.DataPanel != null)
            {
                target.Panel.Clear();
                target.Panel.Init(target.UIObj);
            }
        }
    }

    /// <summary>
    /// Only the references are dropped; the textures, atlases and fonts themselves are not
    /// destroyed.
    /// </summary>
    public void ClearResources()
    {
        for (int i = 0, max = this.Images.Count; i < max; i++)
        {
            this.Images[0] = null;
            this.Images.RemoveAt(0);
        }

        for (int i = 0, max = this.Atlases.Count; i < max; i++)
        {
            this.Atlases[0] = null;
            this.Atlases.RemoveAt(0);
        }

        for (int i = 0, max = this.Fonts.Count; i < max; i++)
        {
            this.Fonts[0] = null;
            this.Fonts.RemoveAt(0);
        }
    }

    /// <summary>
    /// Resources and panel settings go first, then each entry's Clear destroys its UIObj and extra
    /// components before it is removed; null entries are only removed.
    /// </summary>
    public override void Clear()
    {
        base.Clear();

        this.Name = "";

        if (this.Panel != null)
        {
            this.Panel.Clear();
            this.Panel = null;
        }

        this.ClearResources();

        for (int i = 0, max = this.EmptyObjData.Count; i < max; i++)
        {
            if (this.EmptyObjData[0] != null)
            {
                this.EmptyObjData[0].Clear();
                this.EmptyObjData[0] = null;
            }

            this.EmptyObjData.RemoveAt(0);
        }

        for (int i = 0, max = this.ImageData.Count; i < max; i++)
        {
            if (this.ImageData[0] != null)
            {
                this.ImageData[0].Clear();
                this.ImageData[0] = null;
            }

            this.ImageData.RemoveAt(0);
        }

        for (int i = 0, max = this.TextData.Count; i < max; i++)
        {
            if (this.TextData[0] != null)
            {
                this.TextData[0].Clear();
                this.TextData[0] = null;
            }

            this.TextData.RemoveAt(0);
        }
    }
}
