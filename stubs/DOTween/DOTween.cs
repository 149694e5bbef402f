// Stand-in for the DOTween tween library (DG.Tweening): tweens and sequences that move their
// targets over frame time, updated each frame by a component of its own as DOTween is.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// No Incremental loop type here, unlike DOTween, which also has it.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// Every ease other than Linear runs as OutQuad here, Unset included, while DOTween has many
    /// more eases that each curve differently.
    /// </summary>
    public enum Ease { Unset, Linear, OutQuad }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Delay, m_Elapsed, m_DelayElapsed;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_AutoKill = true, m_Playing = true, m_Killed, m_Complete, m_InSequence;
        internal TweenCallback m_OnComplete;

        /// <summary>The length of one loop.</summary>
        internal abstract float Duration { get; }

        /// <summary>Puts the target where it is at this time of one loop, going forward or back.</summary>
        internal abstract void Goto(float t, bool backward);

        internal void Update(float dt)
        {
            if (!m_Playing || m_Complete || m_Killed) return;
            if (m_DelayElapsed < m_Delay)
            {
                m_DelayElapsed += dt;
                if (m_DelayElapsed < m_Delay) return;
                dt = m_DelayElapsed - m_Delay;
            }
            m_Elapsed += dt;
            Render();
        }

        internal void Render()
        {
            float d = Duration;
            bool done = m_Loops >= 0 && m_Elapsed >= d * m_Loops;
            if (d <= 0)
            {
                Goto(0, false);
            }
            else if (done)
            {
                bool back = m_LoopType == LoopType.Yoyo && m_Loops % 2 == 0;
                Goto(back ? 0 : d, back);
            }
            else
            {
                int loop = (int)(m_Elapsed / d);
                float t = m_Elapsed - loop * d;
                bool back = m_LoopType == LoopType.Yoyo && loop % 2 == 1;
                Goto(back ? d - t : t, back);
            }
            if (done)
            {
                m_Complete = true;
                m_OnComplete?.Invoke();
                if (m_AutoKill && !m_InSequence) m_Killed = true;
            }
        }

        internal static float Eased(Ease ease, float p)
        {
            return ease == Ease.Linear ? p : p * (2 - p);
        }
    }

    /// <summary>A tween of a value of several floats, from where the target is when it starts.</summary>
    public class Tweener : Tween
    {
        readonly Func<float[]> m_Getter;
        readonly Action<float[]> m_Setter;
        readonly Func<float[], float[]> m_EndFrom;
        readonly float m_Duration;
        float[] m_From, m_To;

        internal Tweener(object target, Func<float[]> getter, Action<float[]> setter, Func<float[], float[]> endFrom, float duration)
        {
            m_Target = target;
            m_Getter = getter;
            m_Setter = setter;
            m_EndFrom = endFrom;
            m_Duration = duration;
            TweenManager.Add(this);
        }

        internal override float Duration { get { return m_Duration; } }

        internal bool Started { get { return m_From != null; } }

        internal override void Goto(float t, bool backward)
        {
            if (m_From == null)
            {
                m_From = m_Getter();
                m_To = m_EndFrom(m_From);
            }
            float p = m_Duration <= 0 ? 1 : Eased(m_Ease, Math.Min(1f, t / m_Duration));
            var v = new float[m_To.Length];
            for (int i = 0; i < v.Length; i++) v[i] = m_From[i] + (m_To[i] - m_From[i]) * p;
            m_Setter(v);
        }
    }

    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> m_Children = new List<KeyValuePair<float, Tween>>();
        float m_Duration, m_Last;

        internal Sequence() { TweenManager.Add(this); }

        internal override float Duration { get { return m_Duration; } }

        public Sequence Append(Tween t) { return Insert(m_Duration, t); }

        public Sequence Insert(float atPosition, Tween t)
        {
            TweenManager.Remove(t);
            t.m_InSequence = true;
            m_Children.Add(new KeyValuePair<float, Tween>(atPosition + t.m_Delay, t));
            m_Duration = Math.Max(m_Duration, atPosition + t.m_Delay + t.Duration * Math.Max(1, t.m_Loops));
            return this;
        }

        internal override void Goto(float t, bool backward)
        {
            if (t < m_Last)
            {
                // Going back: the children that ran are rewound, last first, to where they started.
                for (int i = m_Children.Count - 1; i >= 0; i--)
                {
                    var child = m_Children[i];
                    if (child.Key <= m_Last && !(child.Value is Tweener tw && !tw.Started)) SetChild(child.Value, 0);
                }
            }
            foreach (var child in m_Children)
            {
                if (t >= child.Key) SetChild(child.Value, t - child.Key);
            }
            m_Last = t;
        }

        static void SetChild(Tween child, float t)
        {
            child.m_Complete = false;
            child.m_Elapsed = t;
            child.Render();
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }

        /// <summary>
        /// This To takes float arrays and an explicit target, while DOTween's To takes a typed
        /// getter, setter and end value and no target.
        /// </summary>
        public static Tweener To(Func<float[]> getter, Action<float[]> setter, float[] end, float duration, object target)
        {
            return new Tweener(target, getter, setter, from => end, duration);
        }
    }

    /// <summary>The component that updates every tween each frame with the scaled frame time.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() { TweenManager.Update(Time.deltaTime); }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();
        static DOTweenComponent s_Component;

        internal static void Add(Tween t)
        {
            if (s_Component == null)
            {
                var go = new GameObject("[DOTween]");
                s_Component = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            s_Tweens.Add(t);
        }

        internal static void Remove(Tween t) { s_Tweens.Remove(t); }

        internal static void Update(float dt)
        {
            foreach (var t in s_Tweens.ToArray())
            {
                // Safe mode: a tween whose target was destroyed is killed.
                if (t.m_Target is UnityEngine.Object o && o == null) t.m_Killed = true;
                if (!t.m_Killed)
                {
                    try { t.Update(dt); }
                    catch (Exception e) { Debug.LogException(e); t.m_Killed = true; }
                }
                if (t.m_Killed) s_Tweens.Remove(t);
            }
        }

        internal static int PlayForward(object target)
        {
            int n = 0;
            foreach (var t in s_Tweens)
            {
                if (t.m_Target == target && !t.m_Killed) { t.m_Playing = true; n++; }
            }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.m_Loops = loops == 0 ? 1 : loops; t.m_LoopType = loopType; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween { t.m_AutoKill = autoKill; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.m_Playing = false; return t; }
        public static T PlayForward<T>(this T t) where T : Tween { t.m_Playing = true; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.To(() => new[] { target.anchoredPosition.x, target.anchoredPosition.y }, v => target.anchoredPosition = new Vector2(v[0], v[1]), new[] { endValue.x, endValue.y }, duration, target);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return DOTween.To(() => new[] { target.anchoredPosition.x }, v => target.anchoredPosition = new Vector2(v[0], target.anchoredPosition.y), new[] { endValue }, duration, target);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return DOTween.To(() => new[] { target.anchoredPosition.y }, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v[0]), new[] { endValue }, duration, target);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.To(() => new[] { target.sizeDelta.x, target.sizeDelta.y }, v => target.sizeDelta = new Vector2(v[0], v[1]), new[] { endValue.x, endValue.y }, duration, target);
        }

        /// <summary>Fast takes the short way to the angles, FastBeyond360 goes all the way, the Add modes add them.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            float[] end = { endValue.x, endValue.y, endValue.z };
            Func<float[], float[]> endFrom = from =>
            {
                var to = new float[3];
                for (int i = 0; i < 3; i++)
                {
                    // Both Add modes add the Euler angles axis by axis here, while DOTween adds
                    // the rotation around world or local axes; and this stub tweens
                    // localEulerAngles, while DOTween's DORotate tweens the world rotation.
                    if (mode == RotateMode.LocalAxisAdd || mode == RotateMode.WorldAxisAdd) to[i] = from[i] + end[i];
                    else if (mode == RotateMode.Fast) to[i] = from[i] + ((((end[i] - from[i]) % 360) + 540) % 360 - 180);
                    else to[i] = end[i];
                }
                return to;
            };
            return new Tweener(target, () => new[] { target.localEulerAngles.x, target.localEulerAngles.y, target.localEulerAngles.z },
                v => target.localEulerAngles = new Vector3(v[0], v[1], v[2]), endFrom, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.To(() => new[] { target.fillAmount }, v => target.fillAmount = v[0], new[] { endValue }, duration, target);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(() => new[] { target.color.a }, v => { var c = target.color; c.a = v[0]; target.color = c; }, new[] { endValue }, duration, target);
        }

        public static int DOPlayForward(this Component target) { return TweenManager.PlayForward(target); }
    }
}
