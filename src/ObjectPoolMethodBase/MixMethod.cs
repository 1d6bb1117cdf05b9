/*
 * Adds object creation and transform helpers to the click-locking LockBtn, so one MonoBehaviour
 * can instantiate a prefab or make a named empty object, parent it, set its local position, Euler
 * rotation and scale, and copy the parent's layer down its hierarchy. The short GenerateObject
 * overloads use zero position and rotation and unit scale. Parenting goes through the
 * Transform.parent setter, which keeps the world pose, and the local values are written
 * afterwards.
 */
using UnityEngine;

namespace ObjectPoolMethodBase {
    /// <summary>
    /// 混用Monobehivor 與 正常 Method
    /// </summary>
    public class MixMethod : LockBtn {
        //產生物件(固定格式)
        protected GameObject GenerateObject(Object generateTarget, Transform parent) {
            return GenerateObject(generateTarget, parent, Vector3.zero, Vector3.zero, Vector3.one);
        }


        //產生物件
        protected GameObject GenerateObject(Object generateTarget, Transform parent, Vector3 position, Vector3 rotation, Vector3 scale) {
            if (generateTarget != null) {
                GameObject generateObject = UnityEngine.Object.Instantiate(generateTarget) as GameObject;
                // Parenting comes before the local values because the parent setter keeps world
                // pose; reversed, the values set would be shifted by the parent's transform.
                generateObject.transform.parent = parent;
                SetTransform(generateObject, position, rotation, scale);
                return generateObject;

            } else {
                UnityEngine.Debug.LogError("GenerateObject = null Error");
                return null;
            }
        }


        //產生物件(固定格式)
        protected GameObject GenerateObject(string objectName, Transform parent) {
            return GenerateObject(objectName, parent, Vector3.zero, Vector3.zero, Vector3.one);
        }


        //產生物件
        protected GameObject GenerateObject(string objectName, Transform parent, Vector3 position, Vector3 rotation, Vector3 scale) {
            GameObject generateObject = new GameObject(objectName);
            generateObject.transform.parent = parent;
            SetTransform(generateObject, position, rotation, scale);
            return generateObject;
        }


        //setTransForm function
        protected void SetTransform(GameObject target, Transform parent, Vector3 position, Vector3 rotation, Vector3 scale, bool matchLayer = true) {
            // The cast uses Unity's object truth test, so a null or destroyed GameObject is
            // skipped without an error.
            if ((bool)target) {
                SetTransform(target.transform, parent, position, rotation, scale, matchLayer);
            }
        }


        //setTransForm function
        protected void SetTransform(Transform target, Transform parent, Vector3 position, Vector3 rotation, Vector3 scale, bool matchLayer = true) {
            // With matchLayer true the parent must be non-null, since MatchParentLayer reads its
            // layer.
            target.parent = parent;
            SetTransform(target, position, rotation, scale);
            if (matchLayer) {
                MatchParentLayer(target, parent);
            }
        }


        //setTransForm function
        protected void SetTransform(GameObject target, Vector3 position, Vector3 rotation, Vector3 scale) {
            if ((bool)target) {
                SetTransform(target.transform, position, rotation, scale);
            }
        }


        //setTransForm function
        protected void SetTransform(Transform target, Vector3 position, Vector3 rotation, Vector3 scale) {
            target.localPosition = position;
            // Angles are in degrees.
            target.localEulerAngles = rotation;
            target.localScale = scale;
        }


        //讓母物件的Layer與自己的相同
        protected void MatchParentLayer(Transform target, Transform parent) {
            SetLayer(target.gameObject, parent.gameObject.layer);
        }


        //讓母物件的Layer與自己的相同
        protected void MatchParentLayer(GameObject target, Transform parent) {
            SetLayer(target, parent.gameObject.layer);
        }


        protected void SetLayer(GameObject target, int layerIndex) {
            // Passing true includes inactive objects, and the result holds the target's own
            // Transform plus every descendant, so the whole subtree gets the layer.
            Transform[] transfors = target.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < transfors.Length; i++) {
                transfors[i].gameObject.layer = layerIndex;
            }
        }
    }
}
