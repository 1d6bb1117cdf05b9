using System.Collections.Generic;
using UnityEngine;

using static M1M3_ToM4.ElementConfig;
using M4_Engine_ForProduct;
using MIMENO_M1M3_WebTool;

namespace M1M3_ToM4
{
    /// <summary>
    /// An x-ray scene: it sets the frame type, then builds the inner video or model module on the
    /// same data and scene slot with x-ray as the parent type.
    /// </summary>
    public class Module_XRay : M4CommonMethod
    {
        protected override void SetM4Data(ModuleClass content)
        {
            GetM4CorDatas(Index).image_urls = new List<string>() { content.data.intro, content.data.xray_url, content.data.mask_url, content.data.help_url };

            // This must come before the inner module is built, because Module_Model3D checks it to
            // add x-ray events.
            GetM4FrameData(Index).type = M4FrameType.xray;

            switch (content.data.module_type)
            {
                case ModuleType.videoplayback:
                case ModuleType.video:
                    new Module_Videoplayback() { Index = Index }.InitModule(GetM4Data, content, ModuleType.xray);
                    break;
                case ModuleType.keyframevideo:
                    new Module_KeyFrameVideo() { Index = Index }.InitModule(GetM4Data, content, ModuleType.xray);
                    break;
                case ModuleType.model3d:
                    new Module_Model3D() { Index = Index }.InitModule(GetM4Data, content, ModuleType.xray);
                    // Module_Model3D replaces image_urls with its own list, so the x-ray images
                    // are written again.
                    GetM4CorDatas(Index).image_urls = new List<string>() { content.data.intro, content.data.xray_url, content.data.mask_url, content.data.help_url };
                    break;

            }
        }
    }
}
