/*
 * Builds a try-out scene at slot Index: it adds the photo-frame prompt, the frame and the try-out
 * icons from content.data, then sets frame type tryout and copies the data's try-out mode.
 */
using M1M3_Protocol;
using UnityEngine;
using UnityEngine.UI;


using MIMENO_M1M3_WebTool;

using M4_Engine_ForProduct;
using static M1M3_ToM4.ElementConfig;
using static M1M3_ToM4.Command;
using System;

namespace M1M3_ToM4
{
    public class Module_Tryout : M4CommonMethod
    {
        
        protected override void SetM4Data(ModuleClass content)
        {

            Add_PhotoFrame_Prompt(GetM4CorDatas(Index), content.data);
            Add_PhotoFrame(GetM4CorDatas(Index), content.data);
            Add_TryoutIcons(GetM4CorDatas(Index), content.data);

            GetM4FrameData(Index).type = M4FrameType.tryout;
            GetM4FrameData(Index).tryout_mode = content.data.M4TryoutMode;
        }
    }
}
