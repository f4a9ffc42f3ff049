/*
 * Pointer events are numbered 0 to 4 in order; OnPointerEnter is the zero default.
 */
namespace uTools
{
    public enum Trigger
    {
        OnPointerEnter,
        OnPointerDown,
        OnPointerClick,
        OnPointerUp,
        OnPointerExit
    }
}
