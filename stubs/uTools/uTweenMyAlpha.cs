// Stand-in for the uTools tween library (a Unity UI plug-in): the game's alpha tween that fades
// every Graphic under the object (a tip's text and its background together).
using UnityEngine;
using UnityEngine.UI;

namespace uTools
{
    public class uTweenMyAlpha : uTweener
    {
        public float from = 1f;
        public float to = 1f;

        protected override void OnUpdate(float value)
        {
            float alpha = Mathf.Lerp(from, to, value);
            foreach (Graphic graphic in GetComponentsInChildren<Graphic>(true))
            {
                Color color = graphic.color;
                color.a = alpha;
                graphic.color = color;
            }
        }
    }
}
