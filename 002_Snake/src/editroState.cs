/// <summary>
/// Three explicitly numbered states: nor 0, atlas 1, anim 2.
/// </summary>
public enum editroState
{
    nor = 0,
    atlas = 1,
    anim = 2,
}
