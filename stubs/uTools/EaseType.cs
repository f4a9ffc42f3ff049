// Stand-in for the uTools tween library (a Unity UI plug-in): the easing of a tween.
namespace uTools
{
    public enum EaseType
    {
        /// <summary>
        /// No easing formula: the tween follows its animationCurve.
        /// </summary>
        none,
        linear
    }
}
