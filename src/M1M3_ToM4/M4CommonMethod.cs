/*
 * Abstract base for module builders that fill one numbered scene slot of shared M4 data.
 * InitModule copies angles from Data, initialises resources, works out a scene id and writes it
 * into the cor, scene, frame and module records at Index. It then records the video path and calls
 * the subclass's SetM4Data, and afterwards adds photo frame buttons and background music to the
 * slot it started in. IsImageOverlay builds a module as a later slot under an image overlay and
 * gives it a close button back. The Add_ helpers append element data to GetM4ElementDatas, and
 * most of them target the current Index, so Index must point at the right slot when they run.
 */
using UnityEngine;

namespace M1M3_ToM4
{
    public abstract class M4CommonMethod : M4SceneDataMethod
    {
        /// <summary>
        /// One-based scene slot that every GetM4… lookup here uses. It is 1 for the main scene and
        /// above 1 for sub-scenes. It is protected internal so that IsImageOverlay can advance the
        /// overlay's counter.
        /// </summary>
        protected internal int Index = 1;
        /// <summary>
        /// When null, InitModule skips the angle copy and adds no photo frame buttons.
        /// </summary>
        public InteractiveData Data;

        /// <summary>
        /// Copied from Data in InitModule, and stays 0 when Data is null.
        /// </summary>
        protected float Angle_X;

        protected float Angle_X_On_Target;

        /// <summary>
        /// content may be null. Add_VideoPath and SetM4Data still receive it, and only the music
        /// step at the end checks for null. Ids are stamped before SetM4Data, so the Get_CorPath_
        /// helpers called from subclasses already see the final data_id.
        /// </summary>
        public virtual void InitModule(M4Data_Extension m4Data, ModuleClass content, ModuleType moduleType)
        {
            if (Data != null)
            {
                Angle_X = Data.angle_x;
                Angle_X_On_Target = Data.angle_x_on_target;
            }

            MainResource_Init(m4Data);
            // When there is no interactive data, the enum name of the module type is used as the
            // scene name. Otherwise the title and the track id name it, so the tracks of one
            // interaction keep their own ids and resources.
            var sceneName = TrackName ?? moduleType.ToString();

            // Imageoverlay scenes get the Index prefix, so each overlay gets its own id. For
            // example, Index 2 with scene name "Home_t1" gives "2_Home_t1". A scene that IsImageOverlay builds
            // at a later Index takes the id its overlay button changes to (SubSceneID).
            var scene_id = moduleType == ModuleType.imageoverlay ? Index.ToString() + "_" + sceneName : Index > 1 ? SubSceneID(moduleType) : sceneName;


            // The same id is written to the default scene, the cor data, the scene, the frame and
            // the module.
            GetM4Data.default_scene_id = scene_id;
            GetM4CorDatas(Index).data_id = scene_id;
            GetM4SceneDatas(Index).scene_id = scene_id;
            GetM4FrameData(Index).object_id = scene_id;
            GetM4FrameData(Index).cor_data_id = scene_id;
            GetM4ModuleData(Index).object_id = scene_id;
            GetM4ModuleData(Index).cor_data_id = scene_id;

            // The video path is registered on this slot's cor data before SetM4Data runs, so the
            // subclass can build on it.
            Add_VideoPath(GetM4CorDatas(Index), content);
            // SetM4Data of an imageoverlay moves Index on through its sub-scenes; the module's own
            // buttons and music go to the scene it began with.
            var startIndex = Index;
            SetM4Data(content);
            Index = startIndex;

            if (Data != null)
            {
                // Each flag either shows the button or keeps a hidden element for it. No button is
                // added at all when the frame type is no_frame.
                AddBtn_PhotoFrame(Data.front_camera, Index, M4PFDefaultBtnType.front_camera_btn);
                AddBtn_PhotoFrame(Data.record_video, Index, M4PFDefaultBtnType.record_btn);
                AddBtn_PhotoFrame(Data.take_photo, Index, M4PFDefaultBtnType.take_photo_btn);
                AddBtn_PhotoFrame(Data.countdown, Index, M4PFDefaultBtnType.counter_0_btn);
                AddBtn_PhotoFrame(Data.flash, Index, M4PFDefaultBtnType.flash_btn);
                AddBtn_PhotoFrame(Data.close_module, Index, M4PFDefaultBtnType.close_btn);
            }

            // An xray's inner module is built with the xray's type; the xray adds the music itself.
            if (content == null || moduleType == ModuleType.xray && !(this is Module_XRay)) return;

            // Each non-empty URL, the 2D one and the 3D one, adds its own music element, so
            // content with both gets two.
            if (content.data != null && !string.IsNullOrEmpty(content.data.background_music_url))
                Add_Background_Music(content.data.background_music_url);

            if (content.data3d != null && !string.IsNullOrEmpty(content.data3d.bgm_url))
                Add_Background_Music(content.data3d.bgm_url);
        }

        /// <summary>
        /// Places this module in the overlay's next slot. Suppose the overlay is at Index 1: its
        /// counter goes to 2, and this module takes Index 2, so its id comes from SubSceneID, for
        /// example "2_photoframe". The overlay's default_scene_id is saved and restored because
        /// InitModule overwrites it with the sub-scene id. The close button then points back at the
        /// overlay's module.
        /// </summary>
        public virtual void IsImageOverlay(Module_ImageOverlay module_ImageOverlay, M4Data_Extension m4Data,
            ModuleDataClass moduleDataClass, ModuleType moduleType)
        {
            module_ImageOverlay.Index++;
            Index = module_ImageOverlay.Index;
            var content = new ModuleClass {data = moduleDataClass};
            var defaultSceneId = module_ImageOverlay.GetM4Data.default_scene_id;
            InitModule(m4Data, content, moduleType);
            module_ImageOverlay.GetM4Data.default_scene_id = defaultSceneId;
            Add_GoBackImageoverlay(module_ImageOverlay.Get_Default_ModuleID);
        }

        /// <summary>
        /// Id of a scene built at a later Index, for example "2_photoframe", or "2_photoframe_Home_t1"
        /// with the title and track id, so the overlays of two tracks keep their own sub-scenes.
        /// </summary>
        protected string SubSceneID(ModuleType moduleType) => Index + "_" + moduleType + (TrackName == null ? "" : "_" + TrackName);

        /// <summary>
        /// The interaction's title and track id, for example "Home_t1"; null without interactive data.
        /// </summary>
        string TrackName => GetM4Data.InteractiveData == null
            ? null : GetM4Data.InteractiveData.interactive_title + "_" + GetM4Data.InteractiveData.trackID;

        #region interface

        protected abstract void SetM4Data(ModuleClass content);

        #endregion

        #region CorPath

        /// <summary>
        /// count is one-based, as returned by the cor data adders. For example, count 1 with
        /// data_id "2_photoframe" gives "2_photoframe/image_urls[0]". data_id must already be set,
        /// which InitModule does first.
        /// </summary>
        protected string Get_CorPath_Image(int CorDataIndex, int count) =>
            GetM4CorDatas(CorDataIndex).data_id + $"/image_urls[{count - 1}]";

        /// <summary>
        /// The same one-based to zero-based mapping as for images, into bgm_urls.
        /// </summary>
        protected string Get_CorPath_BGM(int CorDataIndex, int count) =>
            GetM4CorDatas(CorDataIndex).data_id + $"/bgm_urls[{count - 1}]";

        /// <summary>
        /// The same mapping, into sound_urls.
        /// </summary>
        protected string Get_CorPath_Sound(int CorDataIndex, int count) =>
            GetM4CorDatas(CorDataIndex).data_id + $"/sound_urls[{count - 1}]";

        #endregion

        #region ElementConfig

        /// <summary>
        /// Builds a template element named "Example" with default transform settings and unused
        /// text, image and collider parts, then adds it to the given scene. Any exception from
        /// setting 註解 is swallowed, so the element is added even without that note.
        /// </summary>
        protected void Add_Example(int scene)
        {
            var obj = new M4ElementData {object_id = "Example"};
            try
            {
                obj.註解 = "範例";
            }
            catch
            {
            }

            obj.transform_settings = this.GetTryValue(ref obj.transform_settings);
            new ElementConfig.Transform.Setting()._1Default(ref obj);
            new ElementConfig.Transform.Transform_Un_Target()._1Default(ref obj);
            new ElementConfig.Transform.Transform_On_Target()._1Default(ref obj);
            obj.events = this.GetTryValue(ref obj.events);

            obj.text = this.GetTryValue(ref obj.text);
            new ElementConfig.Text()._0Unused(ref obj);
            obj.image = this.GetTryValue(ref obj.image);
            new ElementConfig.Image()._0Unused(ref obj);
            obj.col = this.GetTryValue(ref obj.col);
            new ElementConfig.Col()._0Unused(ref obj);
            GetM4ElementDatas(scene).Add(obj);
        }

        /// <summary>
        /// Adds a "close_btn" element to the current Index. Clicking it changes scene to scene_id.
        /// </summary>
        private void Add_GoBackImageoverlay(string scene_id)
        {
            var obj = new M4ElementData();
            obj.object_id = "close_btn";
            try
            {
                obj.註解 = "[X]返回Imageoverlay場景";
            }
            catch
            {
            }

            obj.transform_settings = this.GetTryValue(ref obj.transform_settings);
            new ElementConfig.Transform.Setting()._1Default(ref obj);
            obj.events = this.GetTryValue(ref obj.events);
            obj.events.Add(new EventCombination.Click().ChangeScene(scene_id));
            GetM4ElementDatas(Index).Add(obj);
        }

        /// <summary>
        /// The no_frame check reads the frame at Index, but the button goes into the scene passed
        /// in. A false flag still adds the element, set up as a hidden UI element.
        /// </summary>
        protected void AddBtn_PhotoFrame(bool open, int scene, M4PFDefaultBtnType type)
        {
            if (GetM4FrameData(Index).type == M4FrameType.no_frame)
            {
                return;
            }

            var obj = new M4ElementData();
            var object_id = type.ToString();
            obj.object_id = object_id;
            try
            {
                obj.註解 = $"是否顯示{object_id}圖示";
            }
            catch
            {
            }

            obj.transform_settings = this.GetTryValue(ref obj.transform_settings);
            if (open)
                new ElementConfig.Transform.Setting()._1Default(ref obj);
            else
                new ElementConfig.Transform.Setting()._4UI_Hide(ref obj);
            GetM4ElementDatas(scene).Add(obj);
        }

        /// <summary>
        /// The URL's position in bgm_urls gives the element's cor path. The global flag
        /// Is_BGM_Playing starts at 1. The events play the music when the scene is enabled and
        /// pause it when it is disabled, when a photo or a recording finishes, or when the app is
        /// paused.
        /// </summary>
        protected void Add_Background_Music(string url)
        {
            var num = Add_BGM(GetM4CorDatas(Index), url);
            const string bgm = "BackgroundMusic";
            var BackgroundMusic = Get_CorPath_BGM(Index, num);
            var element = new M4ElementData {object_id = bgm, cor_data_id = BackgroundMusic};
            try
            {
                element.註解 = "背景音樂";
            }
            catch
            {
            }

            element.transform_settings = this.GetTryValue(ref element.transform_settings);
            new ElementConfig.Transform.Setting()._1Default(ref element);

            element.events = this.GetTryValue(ref element.events);
            AddM4GlobalValues("Is_BGM_Playing", 1);
            element.events.Add(new EventCombination.Music().EnableScene_PlayAudio(BackgroundMusic));
            element.events.Add(new EventCombination.Music().DisableScene_PauseAudio(BackgroundMusic));

            // After a photo returns to idle, the music resumes only if the flag is still 1.
            var _1 = new EventCombination.Music().OnTakePhotoIdle_PlayAudio(BackgroundMusic);
            _1.conditions.Add(Condition.Value_Equal("Is_BGM_Playing", 1));
            element.events.Add(_1);
            element.events.Add(new EventCombination.Music().OnTakePhotoDone_PauseAudio(BackgroundMusic));
            element.events.Add(new EventCombination.Music().OnRecordVideoDone_PauseAudio(BackgroundMusic));
            element.events.Add(new EventCombination.Music().OnPauseApp_PauseAudio(BackgroundMusic));

            // Two separate events, one per frame state, so that resuming the app replays the music
            // when the frame is in either Idle or Rec. In any other state the music stays paused.
            var _2 = new EventCombination.Music().OnResumeApp_PlayAudio(BackgroundMusic);
            _2.conditions.Add(Condition.Value_Equal("Is_BGM_Playing", 1));
            _2.conditions.Add(Condition.Photo_Frame_State("Idle"));
            element.events.Add(_2);
            var _3 = new EventCombination.Music().OnResumeApp_PlayAudio(BackgroundMusic);
            _3.conditions.Add(Condition.Value_Equal("Is_BGM_Playing", 1));
            _3.conditions.Add(Condition.Photo_Frame_State("Rec"));
            element.events.Add(_3);

            // Clicking the element toggles playback on the flag: it plays when the flag is 0 and
            // the frame is Idle or Rec, and it pauses when the flag is 1.
            var _4 = new EventCombination.Click().Play_Audio(BackgroundMusic);
            _4.conditions.Add(Condition.Value_Equal("Is_BGM_Playing", 0));
            _4.conditions.Add(Condition.Photo_Frame_State("Idle"));
            element.events.Add(_4);
            var _5 = new EventCombination.Click().Play_Audio(BackgroundMusic);
            _5.conditions.Add(Condition.Value_Equal("Is_BGM_Playing", 0));
            _5.conditions.Add(Condition.Photo_Frame_State("Rec"));
            element.events.Add(_5);
            var _6 = new EventCombination.Click().Pause_Audio(BackgroundMusic);
            _6.conditions.Add(Condition.Value_Equal("Is_BGM_Playing", 1));
            element.events.Add(_6);

            element.text = this.GetTryValue(ref element.text);
            new ElementConfig.Text()._1Null(ref element);
            GetM4ElementDatas(Index).Add(element);
        }

        /// <summary>
        /// OnTrack chooses the track always-display setting over the default one. Both the
        /// on-target and off-target transforms put the image at zero position with scale one on the
        /// NGUI layer.
        /// </summary>
        protected void Add_Background_Image(string url, bool OnTrack)
        {
            var num = Add_Image(GetM4CorDatas(Index), url);
            const string img = "BackgroundImage";
            var BackgroundImage = Get_CorPath_Image(Index, num);
            var element = new M4ElementData {object_id = img, cor_data_id = BackgroundImage};
            try
            {
                element.註解 = "背景圖";
            }
            catch
            {
            }

            element.transform_settings = this.GetTryValue(ref element.transform_settings);

            if (OnTrack)
                new ElementConfig.Transform.Setting()._2Track_AlwaysDisplay(ref element);
            else
                new ElementConfig.Transform.Setting()._1Default(ref element);

            new ElementConfig.Transform.Transform_Un_Target()._3OnNGUI(ref element, Vector3.zero, Vector3.one);
            new ElementConfig.Transform.Transform_On_Target()._3OnNGUI(ref element, Vector3.zero, Vector3.one);

            element.events = this.GetTryValue(ref element.events);

            element.image = this.GetTryValue(ref element.image);
            new ElementConfig.Image()._1Default(ref element);
            GetM4ElementDatas(Index).Add(element);
        }

        #endregion
    }
}
