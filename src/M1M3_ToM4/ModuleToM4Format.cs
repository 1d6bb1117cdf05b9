//格式轉換，由M1M3格式轉成M4格式
namespace M1M3_ToM4 {
    /// <summary>
    /// Turns an InteractiveData record into an M4Data_Extension by picking a converter from each
    /// content entry's module type and letting a converter fill the extension.
    /// </summary>
    public class ModuleToM4Format {

        //將原本的格式轉換成M4格式，並且返回
        public M4Data_Extension ChangeToM4Format(InteractiveData data) {
            // A null data gives null with no log, and null contents log an error with the track ID
            // and also give null.
            if (data != null) {
                if (data.contents != null) {
                    M4Data_Extension mM4Data_Extension = new M4Data_Extension();
                    //幫助M4準備用的InteractiveData
                    if (mM4Data_Extension.InteractiveData == null) {
                        mM4Data_Extension.InteractiveData = new M4InteractiveData();
                    }
                    mM4Data_Extension.InteractiveData.trackID = data.track_id;
                    mM4Data_Extension.InteractiveData.interactive_title = data.interactive_title;


                    ModuleClass[] allModuleData = data.contents;
                    int length = allModuleData.Length;
                    M4CommonMethod lasModuleObject = null;
                    // First pass: each recognized type replaces the previous pick, so after the
                    // loop only the converter of the last recognized entry is kept, with the whole
                    // source data attached, while unrecognized types log a warning with the type
                    // name.
                    for (int i = 0; i < length; i++) {

                        M4CommonMethod commonMethod = GetM4CommonMethod(allModuleData[i].type);


                        if (commonMethod != null) {
                            lasModuleObject = commonMethod;
                            lasModuleObject.Data = data;
                        } else {
                            UnityEngine.Debug.LogWarning(allModuleData[i].type.ToString());
                        }
                    }


                    // Second pass: every entry, recognized or not, goes to that one kept
                    // converter's InitModule, e.g. contents [video, unknown, xray] keep the
                    // Module_XRay instance and call it three times.
                    for (int i = 0; i < length; i++) {
                        if (lasModuleObject != null) {
                            lasModuleObject.InitModule(mM4Data_Extension, allModuleData[i], allModuleData[i].type);
                        }
                    }

                    // When no entry is recognized, empty contents included, all types are listed
                    // in one error and the extension holding only track ID and title is still
                    // returned.
                    if (lasModuleObject == null) {
                        string moduleTypesString = "";
                        for (int i = 0; i < length; i++) {
                            moduleTypesString += "[" + allModuleData[i].type.ToString() + "] ";
                        }

                        UnityEngine.Debug.LogError("沒有任何模組可以對應 => " + moduleTypesString);
                    }


                    if (mM4Data_Extension != null) {
                        return mM4Data_Extension;
                    }

                } else {
                    UnityEngine.Debug.LogError("Track ID : [" + data.track_id + "],取得資料失敗.");
                }
            }
            return null;
        }

        /// <summary>
        /// 針對模組，選出合適的轉換方式
        /// </summary>
        /// <param name="moduleType"></param>
        /// <returns></returns>
        private M4CommonMethod GetM4CommonMethod(ModuleType moduleType) {

            // Each call builds a fresh converter instance; types not listed here give null.
            switch (moduleType) {
                case ModuleType.tryout:
                    return new Module_Tryout();

                case ModuleType.xray:
                    return new Module_XRay();

                case ModuleType.photoframe:
                    return new Module_PhotoFramet();

                case ModuleType.model3d:
                    return new Module_Model3D();

                case ModuleType.video:
                    return new Module_Video();

                case ModuleType.videoplayback:
                    return new Module_Videoplayback();

                case ModuleType.keyframevideo:
                    return new Module_KeyFrameVideo();

                case ModuleType.vr360:
                    return new Module_360Video();

                case ModuleType.imageoverlay:
                    return new Module_ImageOverlay();

                case ModuleType.drawar:
                    return new Module_Drawar();

                case ModuleType.webview:
                    return new Module_WebView();

                default:
                    return null;
            }
        }
    }
}
