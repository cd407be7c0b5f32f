/*
 * The four colours in declared order, with Green as 0.
 */
namespace Ludo
{
    public enum Color
    {
        Green,
        Red,
        Yellow,
        Blue,
    }
}
