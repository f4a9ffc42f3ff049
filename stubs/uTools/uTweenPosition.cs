// Stand-in for the uTools tween library (a Unity UI plug-in): tweens transform.localPosition.
using UnityEngine;

namespace uTools
{
    public class uTweenPosition : uTweener
    {
        public Vector3 from;
        public Vector3 to;

        protected override void OnUpdate(float value)
        {
            transform.localPosition = Vector3.Lerp(from, to, value);
        }

        /// <summary>
        /// Plays a position tween on go (reusing the one it has) from the beginning.
        /// </summary>
        public static uTweenPosition Begin(GameObject go, Vector3 from, Vector3 to, float duration, float delay)
        {
            uTweenPosition tween = go.GetComponent<uTweenPosition>();
            if (tween == null)
            {
                tween = go.AddComponent<uTweenPosition>();
            }
            tween.from = from;
            tween.to = to;
            tween.duration = duration;
            tween.delay = delay;
            tween.ResetToBeginning();
            tween.PlayForward();
            return tween;
        }
    }
}
