/*
 * Turns an image-overlay module into scene data: a normal frame at slot Index_Default whose
 * background image carries one clickable element per button. Each button is placed from its
 * rectangle and gets an image when its url ends in png or jpg. It also gets a click event chosen
 * by its type. Sub-scene types are first passed to a fresh helper module through IsImageOverlay,
 * and the click then changes to that type's scene id. An audio module without buttons only stores
 * its url, which is added as background music once the current slot has a data id.
 */
using System;
using System.Globalization;
using UnityEngine.UI;
using UnityEngine;
using M1M3_Protocol;
using MIMENO_M1M3_WebTool;
using static M1M3_ToM4.Command;
using static M1M3_ToM4.ElementConfig;
using Transform = M1M3_ToM4.ElementConfig.Transform;
using M4_Engine_ForProduct;

namespace M1M3_ToM4
{
    public class Module_ImageOverlay : M4CommonMethod
    {
        /// <summary>
        /// Reads the data_id of the cor data at slot Index_Default, which is 1.
        /// </summary>
        public string Get_Default_ModuleID { get { return GetM4CorDatas(Index_Default).data_id; } }

        /// <summary>
        /// Helper modules for the button types that open a sub-scene; they are null outside Init
        /// and Clean, so AddButton may only run between those two calls.
        /// </summary>
        Module_Tryout module_Tryout;

        Module_XRay module_XRay;

        Module_PhotoFramet module_PhotoFramet;

        Module_Model3D module_Model3D;

        Module_Video module_Video;

        Module_Videoplayback module_Videoplayback;

        Module_KeyFrameVideo module_KeyFrameVideo;

        Module_360Video module_360Video;

        Module_ImageOverlay module_ImageOverlay;
        /// <summary>
        /// Creates only the helpers that are still null, so a second call keeps the existing
        /// instances.
        /// </summary>
        void Init()
        {
            if (module_Tryout == null) { module_Tryout = new Module_Tryout(); }
            if (module_XRay == null) { module_XRay = new Module_XRay(); }
            if (module_PhotoFramet == null) { module_PhotoFramet = new Module_PhotoFramet(); }
            if (module_Model3D == null) { module_Model3D = new Module_Model3D(); }
            if (module_Video == null) { module_Video = new Module_Video(); }
            if (module_Videoplayback == null) { module_Videoplayback = new Module_Videoplayback(); }
            if (module_KeyFrameVideo == null) { module_KeyFrameVideo = new Module_KeyFrameVideo(); }
            if (module_360Video == null) { module_360Video = new Module_360Video(); }
            if (module_ImageOverlay == null) { module_ImageOverlay = new Module_ImageOverlay(); }
        }

        /// <summary>
        /// Drops every helper, so the next button gets new instances from Init instead of reusing
        /// the previous button's.
        /// </summary>
        void Clean()
        {
            if (module_Tryout != null) { module_Tryout = null; }
            if (module_XRay != null) { module_XRay = null; }
            if (module_PhotoFramet != null) { module_PhotoFramet = null; }
            if (module_Model3D != null) { module_Model3D = null; }
            if (module_Video != null) { module_Video = null; }
            if (module_Videoplayback != null) { module_Videoplayback = null; }
            if (module_KeyFrameVideo != null) { module_KeyFrameVideo = null; }
            if (module_360Video != null) { module_360Video = null; }
            if (module_ImageOverlay != null) { module_ImageOverlay = null; }
        }

        /// <summary>
        /// Scene ids combine the current Index, the module type and the track, for example Index 2
        /// with xray gives "2_xray_Home_t1", so two buttons of the same type under one Index share one scene id.
        /// </summary>
        string Get_ModuleSceneID(ModuleType moduleType)
        {
            return SubSceneID(moduleType);
        }
        protected override void SetM4Data(ModuleClass content)
        {
            // Frame and module settings go to slot Index_Default whatever Index holds, the same
            // slot Get_Default_ModuleID reads.
            GetM4FrameData(Index_Default).type = M4FrameType.normal_frame;

            //顯示所有組件
            GetM4ModuleData_M4TransformSettingData(Index_Default).default_display = true;
            GetM4ModuleData_M4TransformSettingData(Index_Default).allow_on_target = true;
            GetM4ModuleData_M4TransformSettingData(Index_Default).display_on_lost = true;

            GetM4ModuleData(Index_Default).type = M4ModuleType.imageoverlay;

            // A module without a button array draws nothing; only the audio type leaves its url in
            // BGM_url for the music step below, and any other type adds nothing here.
            if (content.buttons == null)
            {
                if (content.type == ModuleType.audio)
                {
                    BGM_url = content.url;
                }
            }
            else
            {
                Add_Background_Image(content.url, true);
                foreach (ModuleBtnClass moduleBtnClass in content.buttons)
                {
                    // Init, AddButton, Clean must keep this order: AddButton calls IsImageOverlay
                    // on the helper fields for sub-scene types and would hit a null field without
                    // Init.
                    Init();
                    AddButton(moduleBtnClass);
                    Clean();


                }
            }

            // Music needs both a stored url and a data id at the current Index; while the data id
            // is empty the url stays in BGM_url and is tried again on the next SetM4Data call of
            // this instance.
            if (!string.IsNullOrEmpty(BGM_url) && !string.IsNullOrEmpty(GetM4CorDatas(Index).data_id))
            {

                // Add_Background_Music takes no slot, so Index is pointed at Index_Default for
                // that call and put back afterwards, leaving the caller's slot for later steps.
                int index_pre = Index;
                Index = Index_Default;
                Add_Background_Music(BGM_url);
                Index = index_pre;


                // Clearing the url stops a later SetM4Data on this instance from adding the same
                // music again.
                BGM_url = null;
            }
        }

        string BGM_url;

        /// <summary>
        /// Slot that receives the frame, the background, the buttons and their resources.
        /// </summary>
        int Index_Default = 1;

        /// <summary>
        /// Slot of the music that bgm_control buttons play, pause or stop; that case adds nothing
        /// when this is 0 or less.
        /// </summary>
        int Index_BGM = 1;

        /// <summary>
        /// Only ever incremented, so ids stay distinct across SetM4Data calls on one instance; the
        /// third button added, of type xray, gets "3_xray".
        /// </summary>
        int BtnIndex = 0;

        /// <summary>
        /// Builds one element for a button: placement, image, click event, text and collider, then
        /// adds it to slot Index_Default unless the listen branch replaced it with its own
        /// elements.
        /// </summary>
        void AddButton(ModuleBtnClass moduleBtnClass)
        {
            ModuleDataClass moduleDataClass = moduleBtnClass.data;

            M4ElementData buttonData = new M4ElementData();

            // Falls back to 0 when the button has no data; it is only handed on to Add_Listen.
            int jsonID = moduleDataClass != null ? moduleDataClass.id : 0;

            // Set by the listen branch once it adds an element of its own; the button itself is
            // then left out.
            bool enable_OnlyOneBtnRow = false;

            // pos holds the sums of opposite edges and size their differences: Xmin 10, Xmax 30,
            // Ymin 5, Ymax 25 give pos (40, 30) and size (20, 20).
            Vector2 pos = new Vector2(moduleBtnClass.Xmax + moduleBtnClass.Xmin, moduleBtnClass.Ymax + moduleBtnClass.Ymin);
            Vector2 size = new Vector2(moduleBtnClass.Xmax - moduleBtnClass.Xmin, moduleBtnClass.Ymax - moduleBtnClass.Ymin);

            // -1 marks a button without image; only a positive index sets cor_data_id and enables
            // the image.
            int imageId = -1;
            if (moduleDataClass != null)
            {
                imageId = AddResourceBtn(moduleDataClass.url);
            }
            else
            {
                // With no data the button still gets an empty data object, so the cases below read
                // its fields instead of dereferencing null; imageId stays -1.
                moduleDataClass = new ModuleDataClass();
            }

            ++BtnIndex;

            buttonData.object_id = BtnIndex + "_" + moduleBtnClass.type;

            if (imageId > 0)
            {
                buttonData.cor_data_id = Get_CorPath_Image(Index_Default, imageId);
            }
            try
            {
                buttonData.註解 = moduleBtnClass.type.ToString();
            }
            catch { }

            // Each sub-object is fetched through GetTryValue and assigned back before the helpers
            // below write into it through ref.
            buttonData.transform_settings = GetTryValue<M4TransformSettingData>(ref buttonData.transform_settings);
            new Transform.Setting()._2Track_AlwaysDisplay(ref buttonData); //不追蹤.隱藏顯示

            // Both the off-target and the on-target placement get the same pos and unit scale.
            new Transform.Transform_Un_Target()._3OnNGUI(ref buttonData, pos, Vector3.one);
            new Transform.Transform_On_Target()._3OnNGUI(ref buttonData, pos, Vector3.one);

            //Staffment
            buttonData.events = GetTryValue<M4EventData>(ref buttonData.events);

            // Sub-scene types have their helper take this module's data and then click to that
            // type's scene; the other types add a direct action, and a type without a case gets no
            // click event.
            switch (moduleBtnClass.type)
            {
                case ModuleType.photoframe:
                    module_PhotoFramet.IsImageOverlay(this, GetM4Data, moduleDataClass, moduleBtnClass.type);
                    buttonData.events.Add(new EventCombination.Click().ChangeScene(Get_ModuleSceneID(moduleBtnClass.type)));
                    break;
                case ModuleType.videoplayback:
                    module_Videoplayback.IsImageOverlay(this, GetM4Data, moduleDataClass, moduleBtnClass.type);
                    buttonData.events.Add(new EventCombination.Click().ChangeScene(Get_ModuleSceneID(moduleBtnClass.type)));
                    break;
                case ModuleType.tryout:
                    module_Tryout.IsImageOverlay(this, GetM4Data, moduleDataClass, moduleBtnClass.type);
                    buttonData.events.Add(new EventCombination.Click().ChangeScene(Get_ModuleSceneID(moduleBtnClass.type)));
                    break;
                case ModuleType.xray:
                    module_XRay.IsImageOverlay(this, GetM4Data, moduleDataClass, moduleBtnClass.type);
                    buttonData.events.Add(new EventCombination.Click().ChangeScene(Get_ModuleSceneID(moduleBtnClass.type)));
                    break;
                case ModuleType.keyframevideo:
                    module_KeyFrameVideo.IsImageOverlay(this, GetM4Data, moduleDataClass, moduleBtnClass.type);
                    buttonData.events.Add(new EventCombination.Click().ChangeScene(Get_ModuleSceneID(moduleBtnClass.type)));
                    break;
                case ModuleType.video:
                    module_Video.IsImageOverlay(this, GetM4Data, moduleDataClass, moduleBtnClass.type);
                    buttonData.events.Add(new EventCombination.Click().ChangeScene(Get_ModuleSceneID(moduleBtnClass.type)));
                    break;

                case ModuleType.vr360:
                    module_360Video.IsImageOverlay(this, GetM4Data, moduleDataClass, moduleBtnClass.type);
                    buttonData.events.Add(new EventCombination.Click().ChangeScene(Get_ModuleSceneID(moduleBtnClass.type)));
                    break;


                case ModuleType.webview:
                    // fullscreen none, enable and test pick web browser, web view and mobile
                    // browser; any other value adds no event.
                    switch (moduleDataClass.fullscreen)
                    {
                        case ModuleDataClass.FullScreen.none:
                            buttonData.events.Add(new EventCombination.Click().OpenWebSite(OpenWebSite.web_browser, moduleDataClass.url));
                            break;
                        case ModuleDataClass.FullScreen.enable:
                            buttonData.events.Add(new EventCombination.Click().OpenWebSite(OpenWebSite.web_view, moduleDataClass.url));
                            break;
                        case ModuleDataClass.FullScreen.test:
                            buttonData.events.Add(new EventCombination.Click().OpenWebSite(OpenWebSite.mobile_browser, moduleDataClass.url));
                            break;
                    }
                    break;
                    
                case ModuleType.email:
                    // Email and phone buttons take their target from the data's text field, not
                    // its url.
                    buttonData.events.Add(new EventCombination.Click().Open_Email(moduleDataClass.text));
                    break;
                case ModuleType.scratch_card:
                    // Both images are added at slot Index_Default; the click gets image_url's path
                    // as the touched image and bg_url's as the background.
                    int image_id = Add_Image(GetM4CorDatas(Index_Default), moduleDataClass.image_url);
                    int bg_id = Add_Image(GetM4CorDatas(Index_Default), moduleDataClass.bg_url);

                    string Touched_Image_Path = Get_CorPath_Image(Index_Default,image_id);
                    string Background_Image_Path = Get_CorPath_Image(Index_Default,bg_id);

                    buttonData.events.Add(new EventCombination.Click().Open_Scratch(Touched_Image_Path,Background_Image_Path));
                    break;
                case ModuleType.phone:
                    buttonData.events.Add(new EventCombination.Click().Open_Phone(moduleDataClass.text));
                    break;
                case ModuleType.address:
                    // Parsing with the invariant culture reads "121.5" as 121.5 even under a
                    // locale with a decimal comma; text that is not a number throws here. The map
                    // receives longitude first.
                    buttonData.events.Add(new EventCombination.Click().Open_Map(double.Parse(moduleDataClass.lng, CultureInfo.InvariantCulture), double.Parse(moduleDataClass.lat, CultureInfo.InvariantCulture), moduleDataClass.text));
                    break;

                case ModuleType.form:
                    buttonData.events.Add(new EventCombination.Click().OpenWebSite(OpenWebSite.web_view, moduleDataClass.url));
                    break;
                case ModuleType.bgm_control:
                    // play, pause and stop all address the music at slot Index_BGM under
                    // Index_Default.
                    if (Index_BGM > 0)
                    {
                        switch (moduleDataClass.type)
                        {
                            case ModuleBtnType.play:
                                buttonData.events.Add(new EventCombination.Click().Play_Audio(Get_CorPath_BGM(Index_Default, Index_BGM)));
                                break;
                            case ModuleBtnType.pause:
                                buttonData.events.Add(new EventCombination.Click().Pause_Audio(Get_CorPath_BGM(Index_Default, Index_BGM)));
                                break;
                            case ModuleBtnType.stop:
                                buttonData.events.Add(new EventCombination.Click().Stop_Audio(Get_CorPath_BGM(Index_Default, Index_BGM)));
                                break;
                        case ModuleBtnType.listen:
                            // Each non-empty url adds its own element on the button's rectangle,
                            // listen before speaker; with both set two elements share it, and with
                            // neither the flag stays false and the plain button is added without a
                            // click event.
                            if (!string.IsNullOrEmpty(moduleDataClass.listen_url))
                            {
                                enable_OnlyOneBtnRow = true;
                                    Add_Listen(pos, size, AudioOutputOption.listen, moduleDataClass.listen_url,moduleDataClass, jsonID);
                                }
                            if (!string.IsNullOrEmpty(moduleDataClass.speaker_url))
                            {
                                    enable_OnlyOneBtnRow = true;
                                    Add_Listen(pos, size, AudioOutputOption.speaker, moduleDataClass.speaker_url, moduleDataClass, jsonID);
                                }
                                break;
                        }
                    }
                    break;
                case ModuleType.livingtext:
                    buttonData.events.Add(new EventCombination.Click().livingtext(moduleDataClass.url));
                    break;

            }

            #region 文字
            // Text is enabled on every button, the image only when a png or jpg gave a positive
            // index.
            buttonData.text = GetTryValue<M4ElementTextData>(ref buttonData.text);
            buttonData.text.enable = true;
            #endregion

            #region 圖片
            buttonData.image = GetTryValue<M4ElementImageData>(ref buttonData.image);
            if (imageId > 0)
            {
                buttonData.image.enable = true;
            }
            #endregion

            #region 碰撞
            buttonData.col = GetTryValue<M4ElementColData>(ref buttonData.col);
            new Col()._2NGUI_Btn(ref buttonData, size);
            #endregion

            if (!enable_OnlyOneBtnRow)
                GetM4ElementDatas(Index_Default).Add(buttonData);
        }
        /// <summary>
        /// Builds one audio-output element for a listen button, with the source button's placement
        /// and collider, an image from the given url and a click that sets earpiece mode.
        /// </summary>
        void Add_Listen(Vector2 pos, Vector2 size, AudioOutputOption audioOutputOption , string url,ModuleDataClass moduleDataClass ,int jsonID)
        {
            M4ElementData buttonData = new M4ElementData();


            // The id is the option's name, so every listen element is "listen" and every speaker
            // element "speaker", whichever button produced it.
            buttonData.object_id = audioOutputOption.ToString();

            // Only a png or jpg url gives a positive index; the path is assigned whatever index
            // comes back.
            int imageId = AddResourceBtn(url);
            buttonData.cor_data_id = Get_CorPath_Image(Index_Default, imageId);


            buttonData.transform_settings = GetTryValue<M4TransformSettingData>(ref buttonData.transform_settings);
            new Transform.Setting()._2Track_AlwaysDisplay(ref buttonData); //不追蹤.隱藏顯示

            new Transform.Transform_Un_Target()._3OnNGUI(ref buttonData, pos, Vector3.one);
            new Transform.Transform_On_Target()._3OnNGUI(ref buttonData, pos, Vector3.one);

            //Staffment
            buttonData.events = GetTryValue<M4EventData>(ref buttonData.events);

            switch (audioOutputOption)
            {
                // AddButton passes listen only with a non-empty listen_url and speaker only with a
                // non-empty speaker_url, so on that path each check holds. Listen adds an
                // auto-click on scene enable and earpiece mode on; speaker and na turn earpiece
                // mode off.
                case AudioOutputOption.listen:
                    if(!string.IsNullOrEmpty(moduleDataClass.listen_url))
                    {
                        buttonData.events.Add(new EventCombination.Click().EnableScene_AutoClickBtn(""));
                    buttonData.events.Add(new EventCombination.Click().Set_Earpiece_Mode(true));
                    }


                    break;
                case AudioOutputOption.na:
                case AudioOutputOption.speaker:
                    if (!string.IsNullOrEmpty(moduleDataClass.speaker_url))
                    {
                        buttonData.events.Add(new EventCombination.Click().Set_Earpiece_Mode(false));
                    }
                    break;
            }


            

            #region 文字
            // Text is fetched but, unlike in AddButton, not enabled.
            buttonData.text = GetTryValue<M4ElementTextData>(ref buttonData.text);
            #endregion

            #region 圖片
            buttonData.image = GetTryValue<M4ElementImageData>(ref buttonData.image);
            // The image follows the data's output field, not the option passed in; listen, na and
            // speaker all enable it, and any other value leaves it as GetTryValue returned it.
            switch (moduleDataClass.output)
            {
                case AudioOutputOption.listen:
                    buttonData.image.enable = true;
                    break;
                case AudioOutputOption.na:
                case AudioOutputOption.speaker:
                    buttonData.image.enable = true;
                    break;

            }
           
            #endregion

            #region 碰撞
            buttonData.col = GetTryValue<M4ElementColData>(ref buttonData.col);
            new Col()._2NGUI_Btn(ref buttonData, size);
            #endregion

            GetM4ElementDatas(Index_Default).Add(buttonData);
        }
        /// <summary>
        /// Adds a resource picked by the url's last dot-suffix, matched case-sensitively. Images
        /// and sounds return their index. An mp4 is left to the sub-scene that the button builds
        /// from its own data and, like other suffixes, returns -1.
        /// </summary>
        int AddResourceBtn(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                string[] splitArray = url.Split('.');
                // The suffix is whatever follows the last dot, so "a/pic.png" gives "png" while
                // "pic.png?v=2" gives "png?v=2" and returns -1; a url without a dot is compared
                // whole.
                switch (splitArray[splitArray.Length - 1])
                {
                    case "png":
                    case "jpg":
                        return Add_Image(GetM4CorDatas(Index_Default), url);
                    case "mp3":
                        return Add_Sound(GetM4CorDatas(Index_Default), url);
                }
            }
            return -1;
        }
    }
}
