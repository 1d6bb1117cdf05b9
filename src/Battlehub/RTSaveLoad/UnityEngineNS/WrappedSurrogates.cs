/*
 * Surrogates that let serializers handle four Unity value types. Each class mirrors the fields of
 * one Unity type and converts to and from it through implicit operators for protobuf-net. It also
 * implements ISerializationSurrogate, writing those fields into a SerializationInfo by name and
 * reading them back. Field names and key strings form the stored format, so renaming either breaks
 * data saved earlier.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;
using ProtoBuf.Meta;
using UnityEngine;

#pragma warning disable 0660, 0661
namespace Battlehub.RTSaveLoad.UnityEngineNS
{
    /// <summary>
    /// ImplicitFields.AllFields makes protobuf-net serialize every field and number them in
    /// alphabetical order of name, so adding or renaming a field shifts the tags of existing ones.
    /// </summary>
    [ProtoContract(ImplicitFields=ImplicitFields.AllFields)]
    public class RectOffsetSurrogate : ISerializationSurrogate
    {
        public int left;
        public int right;
        public int top;
        public int bottom;

        /// <summary>
        /// Builds a new RectOffset, copying all four offsets from the surrogate.
        /// </summary>
        public static implicit operator UnityEngine.RectOffset(RectOffsetSurrogate v) 
		{
		    return new UnityEngine.RectOffset()
			{
				left = v.left,
				right = v.right,
				top = v.top,
				bottom = v.bottom,

			};
		}
        
        /// <summary>
        /// Reverse of the operator above: copies the four offsets into a new surrogate.
        /// </summary>
        public static implicit operator RectOffsetSurrogate(UnityEngine.RectOffset v)
        {
            return new RectOffsetSurrogate()
            {
left = v.left,
right = v.right,
top = v.top,
bottom = v.bottom,

            };
        }

        /// <summary>
        /// These key strings must match the ones read in SetObjectData.
        /// </summary>
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            var v = (UnityEngine.RectOffset)obj;           
            info.AddValue("left", v.left);
info.AddValue("right", v.right);
info.AddValue("top", v.top);
info.AddValue("bottom", v.bottom);

        }

        public object SetObjectData(object obj, SerializationInfo info, 
            StreamingContext context, ISurrogateSelector selector)
		{
			// RectOffset is a class, so obj itself is updated in place and returned.
			var v = (UnityEngine.RectOffset)obj;            
			v.left = (System.Int32)info.GetValue("left", typeof(System.Int32));
v.right = (System.Int32)info.GetValue("right", typeof(System.Int32));
v.top = (System.Int32)info.GetValue("top", typeof(System.Int32));
v.bottom = (System.Int32)info.GetValue("bottom", typeof(System.Int32));

			return v;
		}
	}

    [ProtoContract(ImplicitFields=ImplicitFields.AllFields)]
    public class GradientColorKeySurrogate : ISerializationSurrogate
    {
        public UnityEngine.Color color;
        public float time;

        public static implicit operator UnityEngine.GradientColorKey(GradientColorKeySurrogate v) 
		{
		    return new UnityEngine.GradientColorKey()
			{
				color = v.color,
				time = v.time,

			};
		}
        
        public static implicit operator GradientColorKeySurrogate(UnityEngine.GradientColorKey v)
        {
            return new GradientColorKeySurrogate()
            {
color = v.color,
time = v.time,

            };
        }

        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            var v = (UnityEngine.GradientColorKey)obj;           
            info.AddValue("color", v.color);
info.AddValue("time", v.time);

        }

        public object SetObjectData(object obj, SerializationInfo info, 
            StreamingContext context, ISurrogateSelector selector)
		{
			// GradientColorKey is a struct: the cast unboxes a copy, so the assignments change
			// only v, and the caller must use the returned boxed value rather than obj.
			var v = (UnityEngine.GradientColorKey)obj;            
			// The formatter must be able to deserialize a Color here, since the value is read back
			// with that type.
			v.color = (UnityEngine.Color)info.GetValue("color", typeof(UnityEngine.Color));
v.time = (System.Single)info.GetValue("time", typeof(System.Single));

			return v;
		}
	}

    [ProtoContract(ImplicitFields=ImplicitFields.AllFields)]
    public class LayerMaskSurrogate : ISerializationSurrogate
    {
        /// <summary>
        /// The layer bit mask as an int, for example layers 0 and 3 give 1 + 8 = 9.
        /// </summary>
        public int value;

        public static implicit operator UnityEngine.LayerMask(LayerMaskSurrogate v) 
		{
		    return new UnityEngine.LayerMask()
			{
				value = v.value,

			};
		}
        
        public static implicit operator LayerMaskSurrogate(UnityEngine.LayerMask v)
        {
            return new LayerMaskSurrogate()
            {
value = v.value,

            };
        }

        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            var v = (UnityEngine.LayerMask)obj;           
            info.AddValue("value", v.value);

        }

        public object SetObjectData(object obj, SerializationInfo info, 
            StreamingContext context, ISurrogateSelector selector)
		{
			// LayerMask is a struct, so only the returned object carries the restored mask, not
			// obj.
			var v = (UnityEngine.LayerMask)obj;            
			v.value = (System.Int32)info.GetValue("value", typeof(System.Int32));

			return v;
		}
	}

    [ProtoContract(ImplicitFields=ImplicitFields.AllFields)]
    public class GradientAlphaKeySurrogate : ISerializationSurrogate
    {
        public float alpha;
        public float time;

        public static implicit operator UnityEngine.GradientAlphaKey(GradientAlphaKeySurrogate v) 
		{
		    return new UnityEngine.GradientAlphaKey()
			{
				alpha = v.alpha,
				time = v.time,

			};
		}
        
        public static implicit operator GradientAlphaKeySurrogate(UnityEngine.GradientAlphaKey v)
        {
            return new GradientAlphaKeySurrogate()
            {
alpha = v.alpha,
time = v.time,

            };
        }

        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            var v = (UnityEngine.GradientAlphaKey)obj;           
            info.AddValue("alpha", v.alpha);
info.AddValue("time", v.time);

        }

        public object SetObjectData(object obj, SerializationInfo info, 
            StreamingContext context, ISurrogateSelector selector)
		{
			// As with the color key, this struct copy is what gets filled; callers must take the
			// return value.
			var v = (UnityEngine.GradientAlphaKey)obj;            
			v.alpha = (System.Single)info.GetValue("alpha", typeof(System.Single));
v.time = (System.Single)info.GetValue("time", typeof(System.Single));

			return v;
		}
	}
}
#pragma warning restore 0660, 0661
