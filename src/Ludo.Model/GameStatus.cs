/*
 * Game stages in order: Init as 0, then InProgress, then Complete.
 */
namespace Ludo
{
    public enum GameStatus
    {
        Init,
        InProgress,
        Complete,
    }
}
