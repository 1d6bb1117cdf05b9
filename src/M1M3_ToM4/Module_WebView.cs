/*
 * Builds a frameless scene at slot Index holding one element whose events open the url in
 * content.data. The element first gets an auto-click event on scene enable. General and
 * scratchcard data then add one website event picked by fullscreen, and other data types only log
 * an error.
 */
using UnityEngine;


using M1M3_Protocol;

using static M1M3_ToM4.ElementConfig;
using MIMENO_M1M3_WebTool;
using static M1M3_ToM4.Command;
using M4_Engine_ForProduct;

namespace M1M3_ToM4
{
    public class Module_WebView : M4CommonMethod
    {
        protected override void SetM4Data(ModuleClass content)
        {
            GetM4FrameData(Index).type = M4FrameType.no_frame;
            GetM4ModuleData(Index).type = M4ModuleType.unknown;

            // content.data is read without a null check, so content must carry data.
            ModuleDataClass moduleDataClass = content.data;
            M4ElementData CardBtnData = new M4ElementData();

            // Joins the module type and the slot, so type webview at Index 3 gives "webview_3".
            CardBtnData.object_id = content.type + "_" + Index;

            CardBtnData.events = GetTryValue<M4EventData>(ref CardBtnData.events);
            CardBtnData.events.Add(new EventCombination.Click().EnableScene_AutoClickBtn(""));

            switch (moduleDataClass.type)
            {
                case ModuleBtnType.general:
                case ModuleBtnType.scratchcard:
                    // none, enable and test map to web browser, web view and mobile browser;
                    // another fullscreen value adds no website event.
                    switch (moduleDataClass.fullscreen)
                    {
                        case ModuleDataClass.FullScreen.none:
                            CardBtnData.events.Add(new EventCombination.Click().OpenWebSite(OpenWebSite.web_browser, moduleDataClass.url));
                            break;
                        case ModuleDataClass.FullScreen.enable:
                            CardBtnData.events.Add(new EventCombination.Click().OpenWebSite(OpenWebSite.web_view, moduleDataClass.url));
                            break;
                        case ModuleDataClass.FullScreen.test:
                            CardBtnData.events.Add(new EventCombination.Click().OpenWebSite(OpenWebSite.mobile_browser, moduleDataClass.url));
                            break;
                    }
                    break;
                default:
                    Debug.LogError(moduleDataClass.type + "未實作.");
                    break;
            }

            CardBtnData.text = GetTryValue<M4ElementTextData>(ref CardBtnData.text);
            new Text()._1Null(ref CardBtnData);

            GetM4ElementDatas(Index).Add(CardBtnData);
        }
    }
}
