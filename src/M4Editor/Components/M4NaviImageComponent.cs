/*
 * Keeps a navigation image's name, position, rotation and width in an M4NaviImageData and mirrors
 * them onto this transform. Each setter writes data first and then the transform.
 * UpdateTransformData copies in the other direction for position and rotation.
 */
using UnityEngine;

namespace M4Editor.Components
{
    public class M4NaviImageComponent : MonoBehaviour, ITransform
    {
        #region Variable
        public M4NaviImageData data;
        #endregion
        #region 資料更新

        #region P Q S
        public string imageName
        {
            set
            {
                // A name that NaviImageReplaceName.IsNameRepeat reports as repeated is silently
                // ignored, and the old name stays.
                if (NaviImageReplaceName.IsNameRepeat(value)) { return; }
                data.imageName = value;
            }
            get
            {
                return data.imageName;
            }
        }
        public Vector3 fix_position
        {
            get
            {
                return data.fix_position;
            }
            set
            {
                data.fix_position = value;
                transform.localPosition = value;
            }
        }
        public Vector3 fix_rotation
        {
            get
            {
                return data.fix_rotation;
            }
            set
            {
                data.fix_rotation = value;
                transform.localRotation = Quaternion.Euler(value);
            }
        }
        public float imageWidth
        {
            get
            {
                return data.imageWidth;
            }
            set
            {
                data.imageWidth = value;
                // Width drives a uniform scale: 2 gives (2, 2, 2).
                transform.localScale = new Vector3(value, value, value);
            }
        }

        #endregion

        #region ITransform
        public void UpdateTransformData()
        {
            data.fix_position = transform.localPosition;
            data.fix_rotation = transform.localRotation.eulerAngles;
            transform.localScale = new Vector3(data.imageWidth, data.imageWidth, data.imageWidth);
        }
        #endregion

        #endregion

    }
}
