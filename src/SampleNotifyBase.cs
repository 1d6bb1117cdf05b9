/*
 * Sends one named message through Unity's SendMessage to each GameObject in Targets. NotifyObject
 * chooses the argument: this GameObject, its name, this component, no argument, or an object
 * stored through SetNotifyObj. SendNotify() uses BasicSendMethodName, and subclasses call the
 * string overload to name another method.
 */
using UnityEngine;
using System.Collections.Generic;

public class SampleNotifyBase : MonoBehaviour
{
    public  enum NotifyObjectType
    {
        SelfObject, //自身
        SelfName,//自身ObjectName
        SelfScript,//自身Script
        Nothing,//无 
        SelfDefine,//使用自定义数据 
    }

    public NotifyObjectType NotifyObject = NotifyObjectType.SelfObject;
    /// <summary>
    /// Sent only in SelfDefine mode, and set together with that mode by SetNotifyObj.
    /// </summary>
    UnityEngine.Object NotifyObj = null;

    public List<GameObject> Targets = new List<GameObject>();
    public string BasicSendMethodName = "";

    protected virtual void SetNotifyObj(UnityEngine.Object obj)
    {
        NotifyObj = obj;
        // Storing an object switches to SelfDefine even for null, in which case null is sent as
        // the argument.
        NotifyObject = NotifyObjectType.SelfDefine;
    }

    protected virtual void SendNotify()
    {
        SendNotify(BasicSendMethodName);
    }

    protected virtual void SendNotify(string sendMethodName)
    {
        // A null or empty method name sends nothing.
        if (!string.IsNullOrEmpty(sendMethodName))
        {
            int targetCount = Targets.Count;
            switch (NotifyObject)
            {
                case NotifyObjectType.SelfObject:
                    {
                        for (int i = 0; i < targetCount; ++i)
                        {
                            // Unity's bool conversion skips null and destroyed entries.
                            // DontRequireReceiver passes silently over targets that lack the
                            // method, and SendMessage reaches every MonoBehaviour on the target
                            // GameObject.
                            if (Targets[i])
                            {
                                Targets[i].SendMessage(sendMethodName, gameObject, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                    }
                    break;
                case NotifyObjectType.SelfName:
                    {

                        for (int i = 0; i < targetCount; ++i)
                        {
                            if (Targets[i])
                            {
                                // Sends this GameObject's name as a string.
                                Targets[i].SendMessage(sendMethodName, name, SendMessageOptions.DontRequireReceiver);
                            }
                        }

                    }
                    break;
                case NotifyObjectType.SelfScript:
                    {
                        for (int i = 0; i < targetCount; ++i)
                        {
                            if (Targets[i])
                            {
                                Targets[i].SendMessage(sendMethodName, this, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                    }
                    break;
                case NotifyObjectType.Nothing:
                    {
                        for (int i = 0; i < targetCount; ++i)
                        {
                            if (Targets[i])
                            {
                                Targets[i].SendMessage(sendMethodName, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                    }
                    break;
                case NotifyObjectType.SelfDefine:
                    {
                        for (int i = 0; i < targetCount; ++i)
                        {
                            if (Targets[i])
                            {
                                Targets[i].SendMessage(sendMethodName, NotifyObj, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                    }
                    break;
            }
        }
    }
}
