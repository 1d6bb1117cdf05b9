// Replacement of the Battlehub runtime editor's Battlehub.Utils (Strong, Run, AnimationInfo), written from its callers.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;

namespace Battlehub.Utils
{
    public static class Strong
    {
        public static MemberInfo MemberInfo<T, TValue>(Expression<Func<T, TValue>> expression)
        {
            Expression body = expression.Body;
            while (body is UnaryExpression u) body = u.Operand;
            return ((MemberExpression)body).Member;
        }
    }

    public interface IAnimationInfo
    {
        bool Step(float deltaTime);
    }

    public abstract class AnimationInfo<TObj, TValue> : IAnimationInfo
    {
        public static readonly Func<float, float> EaseOutCubic = t => { t -= 1; return t * t * t + 1; };

        public TObj Target;
        public TValue From, To;
        public float Duration, T;
        public Func<float, float> EaseFunction;
        public AnimationCallback<TObj, TValue> Callback;

        protected AnimationInfo(TObj target, TValue from, TValue to, float duration, Func<float, float> easeFunction, AnimationCallback<TObj, TValue> callback)
        {
            Target = target; From = from; To = to; Duration = duration; EaseFunction = easeFunction; Callback = callback;
        }

        protected abstract TValue Lerp(TValue from, TValue to, float t);

        public bool Step(float deltaTime)
        {
            T += deltaTime;
            float t = Duration <= 0 ? 1 : Mathf.Clamp01(T / Duration);
            bool completed = t >= 1;
            Callback?.Invoke(Target, Lerp(From, To, EaseFunction == null ? t : EaseFunction(t)), t, completed);
            return completed;
        }
    }

    public class FloatAnimationInfo : AnimationInfo<object, float>
    {
        public FloatAnimationInfo(float from, float to, float duration, Func<float, float> easeFunction, AnimationCallback<object, float> callback)
            : base(null, from, to, duration, easeFunction, callback) { }
        protected override float Lerp(float from, float to, float t) => Mathf.LerpUnclamped(from, to, t);
    }

    public class Vector3AnimationInfo : AnimationInfo<object, Vector3>
    {
        public Vector3AnimationInfo(Vector3 from, Vector3 to, float duration, Func<float, float> easeFunction, AnimationCallback<object, Vector3> callback)
            : base(null, from, to, duration, easeFunction, callback) { }
        protected override Vector3 Lerp(Vector3 from, Vector3 to, float t) => Vector3.LerpUnclamped(from, to, t);
    }

    public class QuaternionAnimationInfo : AnimationInfo<object, Quaternion>
    {
        public QuaternionAnimationInfo(Quaternion from, Quaternion to, float duration, Func<float, float> easeFunction, AnimationCallback<object, Quaternion> callback)
            : base(null, from, to, duration, easeFunction, callback) { }
        protected override Quaternion Lerp(Quaternion from, Quaternion to, float t) => Quaternion.SlerpUnclamped(from, to, t);
    }

    /// Runs animations on the player loop's time, one step per frame.
    public class Run : MonoBehaviour
    {
        private static Run instance;
        public static Run Instance
        {
            get
            {
                if (instance == null) instance = new GameObject("Run").AddComponent<Run>();
                return instance;
            }
        }

        private readonly List<IAnimationInfo> animations = new List<IAnimationInfo>();

        public void Animation(IAnimationInfo animation) => animations.Add(animation);

        private void Update()
        {
            foreach (var a in animations.ToArray())
                if (a.Step(Time.deltaTime)) animations.Remove(a);
        }
    }
}
