/*
 * Once, Loop and PingPong are 0 to 2; Once is the zero default.
 */
namespace uTools
{
    public enum LoopStyle
    {
        Once,
        Loop,
        PingPong
    }
}
