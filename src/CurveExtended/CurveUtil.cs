using UnityEngine;

namespace CurveExtended {
    public static class CurveExtension {
        /// <summary>
        /// Each key's linear tangent reads only its neighbours' time and value, never their
        /// tangents, so the key order does not change the result.
        /// </summary>
        public static void UpdateAllLinearTangents(this AnimationCurve curve) {
            for (int i = 0; i < curve.keys.Length; i++) {
                UpdateTangentsFromMode(curve, i);
            }
        }

        public static void UpdateTangentsFromMode(AnimationCurve curve, int index) {
            // An out-of-range index is ignored.
            if (index < 0 || index >= curve.length) {
                return;
            }

            // Keyframe is a struct. key is a copy and must be written back with MoveKey.
            Keyframe key = curve[index];

            // Update In tangent if needed
            if (KeyframeUtil.GetKeyTangentMode(key, 0) == TangentMode.Linear && index >= 1) {
                // The in tangent is the slope to the previous key, so the first key is skipped.
                key.inTangent = CalculateLinearTangent(curve, index, index - 1);
                // The key keeps the same time, so MoveKey leaves it at the same index.
                curve.MoveKey(index, key);
            }

            // Update Out tangent if needed
            if (KeyframeUtil.GetKeyTangentMode(key, 1) == TangentMode.Linear && index + 1 < curve.length) {
                // key still holds the in tangent set above, so this write keeps both changes. The
                // last key has no next key and is skipped.
                key.outTangent = CalculateLinearTangent(curve, index, index + 1);
                curve.MoveKey(index, key);
            }

            // Update Smooth key
            if (KeyframeUtil.GetKeyTangentMode(key, 0) == TangentMode.Smooth || KeyframeUtil.GetKeyTangentMode(key, 1) == TangentMode.Smooth) {
                // The mode is read from the copy taken before the tangent writes. Tangent values
                // never change the mode bits.
                curve.SmoothTangents(index, 0);
            }
        }



        /// <summary>
        /// Slope between two keys. Example: keys (time 1, value 2) and (time 0, value 0) give
        /// (2-0)/(1-0) = 2. The operand order does not matter, because both differences flip sign
        /// together. Equal times divide by zero.
        /// </summary>
        static float CalculateLinearTangent(AnimationCurve curve, int index, int toIndex) {
            return (curve[index].value - curve[toIndex].value) / (curve[index].time - curve[toIndex].time);
        }
    }

    public class KeyframeUtil {
        public static Keyframe GetNew(float time, float value, TangentMode leftAndRight) {
            return GetNew(time, value, leftAndRight, leftAndRight);
        }

        public static Keyframe GetNew(float time, float value, TangentMode left, TangentMode right) {
            // The reflection setters need a boxed Keyframe. Setting a field on a boxed struct
            // changes that box, while passing a Keyframe value would change only a temporary copy.
            object boxed = new Keyframe(time, value);

            // Broken lets the left and right modes differ.
            SetKeyBroken(boxed, true);
            SetKeyTangentMode(boxed, 0, left);
            SetKeyTangentMode(boxed, 1, right);

            // Unboxing copies the box, including the mode bits written above.
            Keyframe key = (Keyframe)boxed;
            if (left == TangentMode.Stepped) {
                // An infinite tangent makes Unity hold the previous value, which gives a step.
                key.inTangent = Mathf.Infinity;
            }
            if (right == TangentMode.Stepped) {
                key.outTangent = Mathf.Infinity;
            }
            return key;
        }



        /// <summary>
        /// Function for setting the tanget mode. Also see the GetKeyTangentMode function and the TangentMode enum
        /// </summary>
        public static void SetKeyTangentMode(object keyframe, int leftRight, TangentMode mode) {
            // m_TangentMode is a non-public Keyframe field found by name. If the field is missing,
            // fi is null and the next line throws.
            System.Reflection.FieldInfo fi = typeof(Keyframe).GetField("m_TangentMode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            int tangentMode = (int)fi.GetValue(keyframe);
            if (leftRight == 0) {
                // Bits 1-2 hold the left mode. ~6 clears them, and the shift by 1 places the new
                // mode. Example: mode value 2 becomes 4. Only values 0-3 fit in two bits, and a
                // larger one spills into the right-mode bits.
                tangentMode &= ~6;                  // Clear current value
                tangentMode |= ((int)mode) << 1;    // Set new value
            } else {
                // Bits 3-4 hold the right mode. ~24 clears them, and the shift by 3 places the
                // mode. Example: mode value 1 becomes 8.
                tangentMode &= ~24;                 // Clear current value
                tangentMode |= ((int)mode) << 3;    // Set new value
            }
            fi.SetValue(keyframe, tangentMode);

            /*********** Debug ***********/
            if (GetKeyTangentMode(tangentMode, leftRight) != mode) {
                Debug.Log("bug");
            }
            /***************************/
        }

        /// <summary>
        /// Function for getting the tanget mode. Also see the SetKeyTangentMode function and the TangentMode enum
        /// </summary>
        public static TangentMode GetKeyTangentMode(int tangentMode, int leftRight) {
            if (leftRight == 0) {
                return (TangentMode)((tangentMode & (2 | 4)) >> 1);
            } else {
                return (TangentMode)((tangentMode & (8 | 16)) >> 3);
            }
        }

        /// <summary>
        /// Function for getting the tanget mode. Also see the SetKeyTangentMode function and the TangentMode enum
        /// </summary>
        public static TangentMode GetKeyTangentMode(Keyframe keyframe, int leftRight) {
            System.Reflection.FieldInfo fi = typeof(Keyframe).GetField("m_TangentMode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            // GetValue boxes a copy of the keyframe, so this only reads.
            int tangentMode = (int)fi.GetValue(keyframe);

            if (leftRight == 0) {
                return (TangentMode)((tangentMode & (2 | 4)) >> 1);
            } else {
                return (TangentMode)((tangentMode & (8 | 16)) >> 3);
            }
        }

        /// <summary>
        /// Function for setting if the left- and right-tanget should be "locked" or not. Also see the IsKeyBroken function
        /// </summary>
        public static void SetKeyBroken(object keyframe, bool broken) {
            System.Reflection.FieldInfo fi = typeof(Keyframe).GetField("m_TangentMode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            int tangentMode = (int)fi.GetValue(keyframe);
            // Bit 0 is the broken flag. The mode bits above are left untouched.
            if (broken) {
                tangentMode |= (1);         // Set new value
            } else {
                tangentMode &= ~(1);        // Clear current value
            }
            fi.SetValue(keyframe, tangentMode);
        }
    }
}
