/*
 * A serializable UnityEvent whose listeners receive an ExposeToEditor argument.
 */
using System;
using Battlehub.RTCommon;
using Battlehub.RTEditor;
using M4Editor;
using Battlehub.RTSaveLoad;
using UnityEngine.Events;

namespace Battlehub.RTCommon
{
    [Serializable]
    public class ExposeToEditorUnityEvent : UnityEvent<ExposeToEditor>
    {

    }
}
