/*
 * Two kinds of player: Human, the default 0, and Computer.
 */
namespace Ludo
{
    public enum PlayerType
    {
        Human,
        Computer,
    }
}
