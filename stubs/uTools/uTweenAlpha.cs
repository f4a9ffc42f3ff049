// Stand-in for the uTools tween library (a Unity UI plug-in): tweens the alpha of the object's
// CanvasGroup, or else of its Graphic's color.
using UnityEngine;
using UnityEngine.UI;

namespace uTools
{
    public class uTweenAlpha : uTweener
    {
        public float from = 1f;
        public float to = 1f;

        protected override void OnUpdate(float value)
        {
            float alpha = Mathf.Lerp(from, to, value);
            CanvasGroup group = GetComponent<CanvasGroup>();
            if (group != null)
            {
                group.alpha = alpha;
                return;
            }
            Graphic graphic = GetComponent<Graphic>();
            if (graphic != null)
            {
                Color color = graphic.color;
                color.a = alpha;
                graphic.color = color;
            }
        }
    }
}
