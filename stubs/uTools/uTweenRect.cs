// Stand-in for the uTools tween library (a Unity UI plug-in): tweens the size (sizeDelta) of
// the object's RectTransform.
using UnityEngine;

namespace uTools
{
    public class uTweenRect : uTweener
    {
        public Vector2 from;
        public Vector2 to;

        protected override void OnUpdate(float value)
        {
            ((RectTransform)transform).sizeDelta = Vector3.Lerp(from, to, value);
        }
    }
}
