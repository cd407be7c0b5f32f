/*
 * Three move outcomes in order: Stay as 0, then Move, then Capture.
 */
namespace Ludo
{
    public enum MoveStatus
    {
        Stay,
        Move,
        Capture,
    }
}
