/*
 * Reverse is -1, Toggle is 0 and Forward is 1, so the sign of the value gives the direction.
 */
namespace uTools
{
    public enum Direction
    {
        Reverse = -1,
        Toggle,
        Forward
    }
}
