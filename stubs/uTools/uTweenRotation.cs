// Stand-in for the uTools tween library (a Unity UI plug-in): tweens transform.localRotation
// through the Euler angles from and to.
using UnityEngine;

namespace uTools
{
    public class uTweenRotation : uTweener
    {
        public Vector3 from;
        public Vector3 to;

        protected override void OnUpdate(float value)
        {
            transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, value));
        }
    }
}
