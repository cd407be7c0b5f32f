/*
 * Carries a move's outcome as read-only values: a status, a pawn, an int path, two pawn lists, and
 * a game-over flag with a position.
 */
using System.Collections.Generic;

namespace Ludo
{
    public class Result
    {
        public Result(MoveStatus status, List<Pawn> pawns, Pawn pawn, List<int> path, List<Pawn> oldcellpawns)
        {
            Status = status;
            // Lists are kept by reference, so later changes to the caller's lists show through
            // here.
            Pawns = pawns;
            Pawn = pawn;
            Path = path;
            OldCellPawns = oldcellpawns;
            GameOver = false;
            Position = 0;
        }

        /// <summary>
        /// This constructor runs the shorter one first, then overwrites its defaults of false and
        /// 0.
        /// </summary>
        public Result(MoveStatus status, List<Pawn> pawns, Pawn pawn, List<int> path, List<Pawn> oldcellpawns, bool gameOver, int position)
           : this(status, pawns, pawn, path, oldcellpawns)
        {
            GameOver = gameOver;
            Position = position;
        }

        public MoveStatus Status { get; private set; }

        public List<Pawn> Pawns { get; private set; }

        public Pawn Pawn { get; private set; }

        public List<Pawn> OldCellPawns { get; private set; }

        public List<int> Path { get; private set; }

        public bool GameOver { get; private set; }

        public int Position { get; private set; }
    }
}
