// Stand-in for the uTools tween library (a Unity UI plug-in): the base of the tween components.
// A tween moves its factor from 0 to 1 (forward) or 1 to 0 (reverse) over duration seconds,
// after delay, in Update, and sets its value from the factor each frame. An enabled tween plays.
using UnityEngine;
using UnityEngine.Events;

namespace uTools
{
    public abstract class uTweener : MonoBehaviour
    {
        /// <summary>
        /// The loop styles under the name the callers use.
        /// </summary>
        public static class Style
        {
            public const LoopStyle Once = LoopStyle.Once;
            public const LoopStyle Loop = LoopStyle.Loop;
            public const LoopStyle PingPong = LoopStyle.PingPong;
        }

        public LoopStyle style = LoopStyle.Once;
        public EaseType method = EaseType.linear;
        public AnimationCurve animationCurve;
        public float delay = 0f;
        public float duration = 1f;
        public UnityEvent onFinished = new UnityEvent();

        Direction m_direction = Direction.Forward;
        float m_factor = 0f;
        float m_delayLeft = 0f;
        bool m_started = false;

        protected void Update()
        {
            if (!m_started)
            {
                m_started = true;
                m_delayLeft = delay;
            }
            if (m_delayLeft > 0f)
            {
                m_delayLeft -= Time.deltaTime;
                return;
            }

            m_factor += (duration > 0f ? Time.deltaTime / duration : 1f) * (int)m_direction;

            if (style == LoopStyle.Loop && (m_factor > 1f || m_factor < 0f))
            {
                m_factor -= (float)System.Math.Floor(m_factor);
            }
            else if (style == LoopStyle.PingPong && (m_factor > 1f || m_factor < 0f))
            {
                m_factor = m_factor > 1f ? 2f - m_factor : -m_factor;
                m_direction = m_direction == Direction.Forward ? Direction.Reverse : Direction.Forward;
            }

            if (style == LoopStyle.Once && (m_factor >= 1f || m_factor <= 0f))
            {
                m_factor = Mathf.Clamp(m_factor, 0f, 1f);
                Sample(m_factor);
                enabled = false;
                onFinished.Invoke();
                return;
            }
            Sample(m_factor);
        }

        void Sample(float factor)
        {
            float value = factor;
            if (method == EaseType.none && animationCurve != null)
            {
                value = animationCurve.Evaluate(factor);
            }
            OnUpdate(value);
        }

        /// <summary>
        /// Sets the tweened value for the eased factor (0 is from, 1 is to).
        /// </summary>
        protected abstract void OnUpdate(float value);

        public void Play(bool forward = true)
        {
            m_direction = forward ? Direction.Forward : Direction.Reverse;
            enabled = true;
        }

        public void PlayForward()
        {
            Play(true);
        }

        public void PlayReverse()
        {
            Play(false);
        }

        /// <summary>
        /// Puts the tween at its from end; the delay applies again on the next play.
        /// </summary>
        public void ResetToBeginning()
        {
            m_started = false;
            m_factor = 0f;
            Sample(m_factor);
        }

        /// <summary>
        /// Puts the tween at its to end, where a reverse play begins.
        /// </summary>
        public void ResetToReverse()
        {
            m_started = false;
            m_factor = 1f;
            Sample(m_factor);
        }
    }
}
