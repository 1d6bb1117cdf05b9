/*
 * Fills the scene at slot Index with a photo-frame prompt and a photo frame built from
 * content.data, then sets the frame type to photoframe.
 */
using UnityEngine;
using UnityEngine.UI;
using M1M3_Protocol;
using System;
using MIMENO_M1M3_WebTool;
using M4_Engine_ForProduct;

namespace M1M3_ToM4
{
    public class Module_PhotoFramet : M4CommonMethod
    {
        protected override void SetM4Data(ModuleClass content)
        {

            Add_PhotoFrame_Prompt(GetM4CorDatas(Index), content.data);
            Add_PhotoFrame(GetM4CorDatas(Index), content.data);

            GetM4FrameData(Index).type = M4FrameType.photoframe;

        }
    }
}
