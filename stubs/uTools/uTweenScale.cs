// Stand-in for the uTools tween library (a Unity UI plug-in): tweens transform.localScale.
using UnityEngine;

namespace uTools
{
    public class uTweenScale : uTweener
    {
        public Vector3 from = Vector3.one;
        public Vector3 to = Vector3.one;

        protected override void OnUpdate(float value)
        {
            transform.localScale = Vector3.Lerp(from, to, value);
        }

        /// <summary>
        /// Plays a scale tween on go (reusing the one it has) from the beginning.
        /// </summary>
        public static uTweenScale Begin(GameObject go, Vector3 from, Vector3 to, float duration)
        {
            uTweenScale tween = go.GetComponent<uTweenScale>();
            if (tween == null)
            {
                tween = go.AddComponent<uTweenScale>();
            }
            tween.from = from;
            tween.to = to;
            tween.duration = duration;
            tween.ResetToBeginning();
            tween.PlayForward();
            return tween;
        }
    }
}
