using UnityEngine;

namespace ObjectPoolMethodBase {
    /// <summary>
    /// Plain (non-MonoBehaviour) base class with helpers that spawn objects and set their local
    /// pose and layer.
    /// </summary>
    public class Method {
        //產生物件(固定格式)
        protected GameObject GenerateObject(UnityEngine.Object generateTarget, UnityEngine.Transform parent) {
            // Default pose: local origin, no rotation, unit scale.
            return GenerateObject(generateTarget, parent, UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, UnityEngine.Vector3.one);
        }


        //產生物件 (有實體物件，目前用在object pool)
        protected GameObject GenerateObject(UnityEngine.Object generateTarget, UnityEngine.Transform parent, UnityEngine.Vector3 position, UnityEngine.Vector3 rotation, UnityEngine.Vector3 scale) {
            // A null target only logs an error and returns null.
            if (generateTarget != null) {

                // generateTarget must be a GameObject, because the as-cast yields null for any
                // other Object type.
                GameObject generateObject = UnityEngine.Object.Instantiate(generateTarget) as GameObject;
                // Parent first, so the values set next are local to the parent. worldPositionStays
                // keeps the world pose briefly, but SetTransform overwrites all local values right
                // after.
                generateObject.transform.SetParent(parent, true);
                SetTransform(generateObject, position, rotation, scale);
                return generateObject;

            } else {
                UnityEngine.Debug.LogError("GenerateObject = null Error");
                return null;
            }
        }


        //產生物件(固定格式)
        protected GameObject GenerateObject(string objectName, UnityEngine.Transform parent) {
            return GenerateObject(objectName, parent, UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, UnityEngine.Vector3.one);
        }


        //產生物件 (需要新增名稱)
        protected GameObject GenerateObject(string objectName, UnityEngine.Transform parent, UnityEngine.Vector3 position, UnityEngine.Vector3 rotation, UnityEngine.Vector3 scale) {
            // The new object starts at the scene root and is only then moved under parent.
            GameObject generateObject = new GameObject(objectName);
            generateObject.transform.SetParent(parent, true);
            SetTransform(generateObject, position, rotation, scale);
            return generateObject;
        }


        /// <summary>
        /// 設定物件TransForm -> 物件(生成物,母物件，生成物位置，生成物角度，生成物大小，要不要matchlayer)
        /// </summary>
        /// <param name="target"> 生成物 </param>
        /// <param name="parent"> 母物件 </param>
        /// <param name="position"> 生成物位置 </param>
        /// <param name="rotation"> 生成物角度 </param>
        /// <param name="scale"> 生成物大小 </param>
        /// <param name="matchLayer"> 是否同步母物件Layer </param>
        protected void SetTransform(GameObject target, UnityEngine.Transform parent, UnityEngine.Vector3 position, UnityEngine.Vector3 rotation, UnityEngine.Vector3 scale, bool matchLayer = true) {
            // The bool cast uses Unity's object check, so both null and destroyed GameObjects are
            // skipped.
            if ((bool)target) {
                SetTransform(target.transform, parent, position, rotation, scale, matchLayer);
            }
        }


        /// <summary>
        /// 設定物件TransForm -> 物件(生成物,母物件，生成物位置，生成物角度，生成物大小，要不要matchlayer)
        /// </summary>
        /// <param name="target"> 生成物 </param>
        /// <param name="parent"> 母物件 </param>
        /// <param name="position"> 生成物位置 </param>
        /// <param name="rotation"> 生成物角度 </param>
        /// <param name="scale"> 生成物大小 </param>
        /// <param name="matchLayer"> 是否同步母物件Layer </param>
        protected void SetTransform(UnityEngine.Transform target, UnityEngine.Transform parent, UnityEngine.Vector3 position, UnityEngine.Vector3 rotation, UnityEngine.Vector3 scale, bool matchLayer = true) {
            // A null parent moves the target to the scene root. Reparenting must come before the
            // local values, or they would be relative to the old parent.
            target.SetParent(parent, true);
            SetTransform(target, position, rotation, scale);
            if (matchLayer) {
                // The parent's layer is copied to the target and to every descendant.
                MatchParentLayer(target, parent);
            }
        }


        /// <summary>
        /// 設定物件TransForm -> 物件(生成物,生成物位置，生成物角度，生成物大小)
        /// </summary>
        /// <param name="target"> 生成物 </param>
        /// <param name="position"> 生成物位置 </param>
        /// <param name="rotation"> 生成物角度 </param>
        /// <param name="scale"> 生成物大小 </param>
        protected void SetTransform(GameObject target, UnityEngine.Vector3 position, UnityEngine.Vector3 rotation, UnityEngine.Vector3 scale) {
            if ((bool)target) {
                SetTransform(target.transform, position, rotation, scale);
            }
        }


        /// <summary>
        /// 設定物件TransForm -> 物件(生成物,生成物位置，生成物角度，生成物大小)
        /// </summary>
        /// <param name="target"> 生成物 </param>
        /// <param name="position"> 生成物位置 </param>
        /// <param name="rotation"> 生成物角度 </param>
        /// <param name="scale"> 生成物大小 </param>
        protected void SetTransform(UnityEngine.Transform target, UnityEngine.Vector3 position, UnityEngine.Vector3 rotation, UnityEngine.Vector3 scale) {
            target.localPosition = position;
            // Angles are Euler degrees, relative to the parent.
            target.localEulerAngles = rotation;
            target.localScale = scale;
        }


        /// <summary>
        /// 比對母物件的Layer -> (生成物TransForm,母物件)
        /// </summary>
        /// <param name="target"> 生成物 </param>
        /// <param name="parent"> 母物件 </param>
        protected void MatchParentLayer(UnityEngine.Transform target, UnityEngine.Transform parent) {
            // With no parent, the layers stay as they are.
            if (parent != null) {
                SetLayer(target.gameObject, parent.gameObject.layer);
            }
        }


        /// <summary>
        /// 比對母物件的Layer -> (生成物GameObject,母物件)
        /// </summary>
        /// <param name="target"> 生成物 </param>
        /// <param name="parent"> 母物件 </param>
        protected void MatchParentLayer(UnityEngine.GameObject target, UnityEngine.Transform parent) {
            if (parent != null) {
                SetLayer(target, parent.gameObject.layer);
            }
        }


        /// <summary>
        /// 設定物件Layer -> (生成物GameObject,Layer)
        /// </summary>
        /// <param name="target"> 目標物件 </param>
        /// <param name="layerIndex"> 欲設定的Layer </param>
        protected void SetLayer(GameObject target, int layerIndex) {
            // includeInactive is true, so inactive children are relabelled too. The result also
            // contains target's own Transform.
            Transform[] transfors = target.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < transfors.Length; i++) {
                transfors[i].gameObject.layer = layerIndex;
            }
        }
    }
}
