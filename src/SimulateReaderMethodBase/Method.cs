/*
 * Abstract MonoBehaviour base giving subclasses object creation, transform and layer helpers, a
 * reused StringBuilder for joining values, a substring extractor, and lenient string-to-number
 * parsers. The parsers return 0 for null or empty input without logging, and log an error but
 * still return 0 when parsing fails, so callers cannot tell a failed parse from a real zero.
 */
using System.Globalization;
using System.Text;
using UnityEngine;

namespace SimulateReaderMethodBase {
    public abstract class Method : MonoBehaviour {
        //靜態用的StringBuilder
        protected StringBuilder StaticSB;

        //產生物件 => 固定格式
        protected T GenerateObject<T>(Object generateTarget, Transform parent) where T : MonoBehaviour {
            return GenerateObject<T>(generateTarget, parent, Vector3.zero, Vector3.zero, Vector3.one);
        }


        //產生物件 => 固定格式2
        protected T GenerateObject<T>(Object generateTarget, Transform parent, Vector3 position, Vector3 rotation, Vector3 scale) where T : MonoBehaviour {
            if (generateTarget != null) {
                GameObject generateObject = UnityEngine.Object.Instantiate(generateTarget) as GameObject;
                // Parenting first keeps world pose, then the local values are written, so they end
                // up relative to the new parent.
                generateObject.transform.parent = parent;
                SetTransform(generateObject, position, rotation, scale);
                // Gives null when the clone has no T component, though the clone still stays in
                // the scene.
                return generateObject.GetComponent<T>();
            } else {
                Debug.LogError("GenerateObject = null Error");
                return null;
            }
        }


        //產生物件(固定格式)
        protected GameObject GenerateObject(string objectName, Transform parent) {
            return GenerateObject(objectName, parent, Vector3.zero, Vector3.zero, Vector3.one);
        }


        //產生物件 (新增具名物件)
        protected GameObject GenerateObject(string objectName, Transform parent, Vector3 position, Vector3 rotation, Vector3 scale) {
            GameObject generateObject = new GameObject(objectName);
            generateObject.transform.parent = parent;
            SetTransform(generateObject, position, rotation, scale);
            return generateObject;
        }


        //設定GameObject
        protected void SetTransform(GameObject target, Vector3 position, Vector3 rotation, Vector3 scale) {
            if ((bool)target) {
                SetTransform(target.transform, position, rotation, scale);
            }
        }


        //設定Transform
        protected void SetTransform(Transform target, Vector3 position, Vector3 rotation, Vector3 scale) {
            target.localPosition = position;
            target.localEulerAngles = rotation;
            target.localScale = scale;
        }


        // check 是否有值
        protected bool CheckHasClassValue<T>(T[] target, int checkCount = 1) where T : class {
            // E.g. a null array or an empty one gives false with the default count 1, a
            // three-element array gives true, and a count of 0 accepts any non-null array.
            if (target == null) {
                return false;
            }

            return target.Length >= checkCount;
        }


        //字串組合
        protected string CombineString(params object[] values) {
            // The builder is made on first use and kept per instance; setting Length to 0 after
            // each call lets the next call start empty while reusing its buffer, and every element
            // must be non-null since ToString is called on it.
            if (StaticSB == null) {
                StaticSB = new StringBuilder();
            }

            for (int i = 0; i < values.Length; i++) {
                StaticSB.Append(values[i].ToString());
            }

            string str = StaticSB.ToString();
            StaticSB.Length = 0;
            return str;
        }


        // 自訂GetBetweenString
        protected string GetBetweenString(string checkString, string checkString1, string checkString2) {
            // Start is just after the first checkString1, or 0 if absent; end is the next
            // checkString2 from there, or Length-1 if absent, e.g. "a[b]c" with "[" and "]" gives
            // start 2, end 3, result "b".
            int num = checkString.IndexOf(checkString1);
            num = num < 0 ? 0 : num + checkString1.Length;
            int num2 = checkString.IndexOf(checkString2, num);

            if (num2 < 0) {
                num2 = checkString.Length - 1;
            }

            return checkString.Substring(num, num2 - num);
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
        protected void SetTransform(Transform target, Transform parent, Vector3 position, Vector3 rotation, Vector3 scale, bool matchLayer = true) {
            // With matchLayer true the parent must be non-null, because MatchParentLayer reads its
            // layer.
            target.parent = parent;
            SetTransform(target, position, rotation, scale);
            if (matchLayer) {
                MatchParentLayer(target, parent);
            }
        }


        /// <summary>
        /// 比對母物件的Layer -> (生成物TransForm,母物件)
        /// </summary>
        /// <param name="target"> 生成物 </param>
        /// <param name="parent"> 母物件 </param>
        protected void MatchParentLayer(Transform target, Transform parent) {
            SetLayer(target.gameObject, parent.gameObject.layer);
        }


        /// <summary>
        /// 設定物件Layer -> (生成物GameObject,Layer)
        /// </summary>
        /// <param name="target"> 目標物件 </param>
        /// <param name="layerIndex"> 欲設定的Layer </param>
        protected void SetLayer(GameObject target, int layerIndex) {
            // Passing true includes inactive objects, so the target and every descendant get the
            // layer.
            Transform[] transfors = target.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < transfors.Length; i++) {
                transfors[i].gameObject.layer = layerIndex;
            }
        }


        //將String byte
        protected byte ParseStringToByte(string strValue) {
            byte value = 0;
            bool b = false;


            if (!string.IsNullOrEmpty(strValue)) {
                // Input outside 0 to 255, e.g. "300", fails, TryParse leaves value 0, and the
                // error is logged.
                b = byte.TryParse(strValue, out value);
            } else {
                b = true;
            }

            if (!b) {
                Debug.LogError("Parse byte Failure : " + strValue);
            }

            return value;
        }


        //將String Int
        protected int ParseStringToInt(string strValue) {
            int value = 0;
            bool b = false;


            if (!string.IsNullOrEmpty(strValue)) {
                // Overflowing input such as "3000000000" fails, leaving 0.
                b = int.TryParse(strValue, out value);
            } else {
                b = true;
            }

            if (!b) {
                Debug.LogError("Parse Int Failure : " + strValue);
            }

            return value;
        }


        //將String Float
        protected float ParseStringToFloat(string strValue) {
            float value = 0;
            bool b = false;

            if (!string.IsNullOrEmpty(strValue)) {
                // Parsing uses the invariant culture, so "1.5" reads the same whatever the
                // machine's decimal separator is.
                b = float.TryParse(strValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
            } else {
                // Empty or null input counts as success and returns 0; with these styles "1,234.5"
                // reads as 1234.5 and "1e3" as 1000.
                b = true;
            }

            if (!b) {
                Debug.LogError("Parse Float Failure : " + strValue);
            }

            return value;
        }
    }
}
