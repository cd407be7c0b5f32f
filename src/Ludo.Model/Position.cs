/*
 * Four positions, Pos1 to Pos4, valued 0 to 3.
 */
namespace Ludo
{
    public enum Position
    {
        Pos1,
        Pos2,
        Pos3,
        Pos4,
    }
}
