/*
 * Holds the rules and turn state of a Ludo-style game for up to four seats. Pawns sit at cell -1
 * while in base, move on a main track numbered 0 to 51, and turn into a per-seat home column after
 * their Exit cell. Setup runs SetNoOfPlayers, then AddPlayer for each seat, then CanStart and
 * Start. Play then alternates DiceRoll and Move, gated by turnStatus, with DiceThrow carrying the
 * roll between them. SimulateNextPosition and the Can* checks preview a roll without changing any
 * pawn, while Move applies it, resolves captures, records winners and decides who rolls next
 * through NextTurn.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Ludo
{
    public class Board
    {
        /// <summary>
        /// Starts as Init, becomes InProgress in Start, and becomes Complete when NextTurn finds no
        /// other seat to hand over to or when Move sees all but one player finished.
        /// </summary>
        public GameStatus Status { get; private set; }

        /// <summary>
        /// Phase of the current turn: DiceRoll() works only in DiceRoll and Move() only in Move;
        /// each returns early in the wrong phase.
        /// </summary>
        public enum TurnStatus
        {
            DiceRoll,
            Move,
        }

        private GameManager gm;

        /// <summary>
        /// Kept in ascending order, because CalculatePath uses FindIndex(vert &gt;= cell) to find
        /// the first entry at or after a cell; PositionData.EndIndex is an index into this list.
        /// </summary>
        private List<int> vertices =
            new List<int>() { 4, 5, 10, 12, 17, 18, 23, 25, 30, 31, 36, 38, 43, 44, 49, 51 };

        /// <summary>
        /// Per-seat constants, read by the rules as Start (entry cell from base), Exit (last
        /// main-track cell before the home column), HomeStart and HomeExit (first and last
        /// home-column cells) and EndIndex (an index into vertices).
        /// </summary>
        public static readonly Dictionary<Position, PositionData> PositionsData =
            new Dictionary<Position, PositionData>
            {
                {
                    Position.Pos1,
                    new PositionData(0, 50, 52, 57, Color.Green, 0)
                },
                {
                    Position.Pos2,
                    new PositionData(13, 11, 58, 63, Color.Red, 4)
                },
                {
                    Position.Pos3,
                    new PositionData(26, 24, 64, 69, Color.Yellow, 8)
                },
                {
                    Position.Pos4,
                    new PositionData(39, 37, 70, 75, Color.Blue, 12)
                },
            };

        /// <summary>
        /// Maps each seat to its player. AddPlayer fills it and CurrentTurnPlayer reads it, so
        /// every seat listed in positions needs a player before play starts.
        /// </summary>
        private Dictionary<Position, Player> PositionPlayer;
        /// <summary>
        /// Fixed mapping: a player's color decides its seat, so adding two players of the same
        /// color fails at PositionPlayer.Add.
        /// </summary>
        private static Dictionary<Color, Position> ColorPosition =
            new Dictionary<Color, Position>
            {
                { Color.Green, Position.Pos1 },
                { Color.Red, Position.Pos2 },
                { Color.Yellow, Position.Pos3 },
                { Color.Blue, Position.Pos4 }
            };

        /// <summary>
        /// Pawns of every player in one list; the filters below pick one player's pawns by
        /// comparing Player.Id.
        /// </summary>
        public List<Pawn> pawns;
        private List<Player> Players;
        /// <summary>
        /// Players in finishing order; Move uses its Count as the finishing place.
        /// </summary>
        private List<Player> Winners;

        /// <summary>
        /// Last roll. DiceRoll sets it, and Move, PawnsWithValidMoves, SimulateNextPosition and the
        /// Can* checks all read it, so they must run after a roll.
        /// </summary>
        private int DiceThrow;
        /// <summary>
        /// Seats in play, in turn order; currentTurn is an index into this array.
        /// </summary>
        private Position[] positions;

        private int currentTurn;
        private TurnStatus turnStatus;

        private List<int> DiceP1 = new List<int>()
        {
            6,6,6,6,6,6,6,6,6,6,2,
            6,6,6,6,6,6,6,6,6,6,2,
            6,6,6,6,6,6,6,6,6,6,2,
            6,6,6,6,6,6,6,6,6,6,2,
            1,6,6,6,6,2,3,3
        };
        private List<int> DiceP3 = new List<int>()
        {
            6,2,6,2,6,2,6,2,6,2,
            2,2,2,2,2,2,2,2,2,2,2,2,2
        };
        private List<int> DiceP2 = new List<int>()
        {
            6,6,6,6,6,6,6,6,6,6,2,
            6,6,6,6,6,6,6,6,6,6,2,
            6,6,6,6,6,6,6,6,6,6,2,
            6,6,6,6,6,6,6,6,6,6,2
        };
        private List<int> DiceP4 = new List<int>()
        {
            6,6,2,2,2,2,2,2,2,2,
            2,2,2,2,2,2,2,2,2,2,2,2,2,2
        };
        private int DiceP1Current = -1;
        private int DiceP2Current = -1;
        private int DiceP3Current = -1;
        private int DiceP4Current = -1;
        /// <summary>
        /// Leaves positions unset, so SetNoOfPlayers must run before Start, DiceRoll or
        /// CurrentTurnPlayer.
        /// </summary>
        public Board()
        {
            pawns = new List<Pawn>();
            Players = new List<Player>();
            Winners = new List<Player>();
            PositionPlayer = new Dictionary<Position, Player>();
            Status = GameStatus.Init;
        }

        /// <summary>
        /// Each value fills one more seat than itself: 1 gives Pos1 and Pos3, 2 gives three seats,
        /// 3 gives all four; any other value leaves positions as it was.
        /// </summary>
        public void SetNoOfPlayers(int number)
        {
            if(number == 1)
            {
                positions = new Position[] { Position.Pos1, Position.Pos3 };
            }
            else if(number == 2)
            {
                positions = new Position[] { Position.Pos1, Position.Pos2, Position.Pos3 };
            }
            else if (number == 3)
            {
                positions = new Position[] { Position.Pos1, Position.Pos2, Position.Pos3, Position.Pos4 };
            }
        }
        /// <summary>
        /// Starts at cell, then walks vertices backwards (wrapping from index 0 to the last entry)
        /// until it reaches EndIndex, and finishes with Start. For example, cell 20 with EndIndex 4
        /// gives index 6 (vertex 23), then adds 18 and 17, so the path is 20, 18, 17, Start; the
        /// vertex found at index itself is not added.
        /// </summary>
        public List<int> CalculatePath(int cell, Position pos)
        {
            PositionData positionData = PositionsData[pos];
            List<int> path = new List<int>();
            path.Add(cell);

            int end = vertices[positionData.EndIndex];

            // If no vertex is >= cell, FindIndex returns -1 and the first decrement below wraps it
            // to the last vertex.
            int index = vertices.FindIndex((vert) => { return vert >= cell; });
            var i = index;
            while (positionData.EndIndex != i)
            {
                --i;
                if (i < 0)
                {
                    i = vertices.Count - 1;
                }
                path.Add(vertices[i]);
            }

            path.Add(positionData.Start);

            return path;
        }

        /// <summary>
        /// Seats the player by color and creates its four pawns. The ids Pawn0 to Pawn3 repeat for
        /// every player, so Move matches on both player and id.
        /// </summary>
        public void AddPlayer(string id, string name, Color color, PlayerType type)
        {
            var player = new Player(id, name, ColorPosition[color], type);
            Players.Add(player);
            PositionPlayer.Add(ColorPosition[color], player);

            for (int i = 0; i < 4; i++)
            {
                var pawn = new Pawn("Pawn" + i, player, color);
                pawns.Add(pawn);
            }
        }

        /// <summary>
        /// True when no pawn of the player in seat index pos is still off home, meaning that player
        /// has finished.
        /// </summary>
        private bool IsPlayerTurnComplete(int pos)
        {
            return !pawns.Exists((pwn) => { return !pwn.AtHome && pwn.Player.Id == PositionPlayer[positions[pos]].Id; });
        }

        /// <summary>
        /// Returns the cell a pawn would reach with DiceThrow, without moving it; the branch order
        /// must match Move. A move that cannot be made returns the current cell.
        /// </summary>
        public int SimulateNextPosition(Pawn pawn, PositionData posdata)
        {
            int nextpos = pawn.Cell;
            // -1 is base: only a six brings the pawn out, to Start.
            if (nextpos == -1)
            {
                if (DiceThrow == 6)
                {
                    nextpos = posdata.Start;
                }
            }
            else if (nextpos + DiceThrow > posdata.Exit && nextpos <= posdata.Exit)
            {
                // Crossing Exit: the remaining steps continue from HomeStart. With Exit 50 and
                // HomeStart 52, cell 48 and a 4 give 52+48+4-50-1 = 53. This check comes before
                // the wrap at 51, so a seat whose Exit is below 51 turns home instead of wrapping.
                nextpos = posdata.HomeStart + nextpos + DiceThrow - posdata.Exit - 1;
            }
            else if (nextpos >= posdata.HomeStart && nextpos < posdata.HomeExit)
            {
                // In the home column, a roll that would overshoot HomeExit leaves the pawn where
                // it is.
                if (nextpos + DiceThrow <= posdata.HomeExit)
                {
                    nextpos += DiceThrow;
                }
            }
            else if (nextpos + DiceThrow > 51 && nextpos <= 51)
            {
                // Wraps the main track from 51 back to 0: cell 49 with a 5 gives 49+5-51-1 = 2.
                nextpos = nextpos + DiceThrow - 51 - 1;
            }
            else if (!pawn.AtHome)
            {
                nextpos += DiceThrow;
            }
            return nextpos;
        }

        /// <summary>
        /// Returns the pawns whose move would end at or beyond HomeStart. Every pawn is measured
        /// with the first pawn's seat data, so the list should hold one player's pawns. An empty
        /// list gives null rather than an empty list.
        /// </summary>
        public List<Pawn> CanEnterHome(List<Pawn> pawnsToCheck)
        {
            if (pawnsToCheck != null && pawnsToCheck.Count == 0)
            {
                return null;
            }

            var posdata = PositionsData[pawnsToCheck[0].Player.Position];

            return pawnsToCheck.FindAll(el =>
            {
                return SimulateNextPosition(el, posdata) >= posdata.HomeStart;
            });
        }

        /// <summary>
        /// Returns the pawns whose move lands exactly on HomeExit; for example, a pawn two cells
        /// short of HomeExit qualifies with a 2. Same single-player and empty-list rules as
        /// CanEnterHome.
        /// </summary>
        public List<Pawn> CanExitHome(List<Pawn> pawnsToCheck)
        {
            if (pawnsToCheck != null && pawnsToCheck.Count == 0)
            {
                return null;
            }

            var posdata = PositionsData[pawnsToCheck[0].Player.Position];

            return pawnsToCheck.FindAll(el =>
            {
                return SimulateNextPosition(el, posdata) == posdata.HomeExit;
            });
        }

        /// <summary>
        /// Main-track cells where landing never captures.
        /// </summary>
        private List<int> safezones = new List<int> { 0, 8, 13, 21, 26, 34, 39, 47 };

        /// <summary>
        /// Returns the pawns whose landing cell is in safezones; an empty list gives null.
        /// </summary>
        public List<Pawn> CanEnterSafePosition(List<Pawn> pawnsToCheck)
        {
            if (pawnsToCheck != null && pawnsToCheck.Count == 0)
            {
                return null;
            }

            var posdata = PositionsData[pawnsToCheck[0].Player.Position];

            return pawnsToCheck.FindAll(el =>
            {
                return safezones.Exists(pos => pos == SimulateNextPosition(el, posdata));
            });
        }

        /// <summary>
        /// Returns the pawns whose landing cell is not base, not a safe zone, and already holds a
        /// pawn of another player. That player check compares Player by reference, while most
        /// filters in this class compare Id.
        /// </summary>
        public List<Pawn> CanCapturePawns(List<Pawn> pawnsToCheck)
        {

            if (pawnsToCheck != null && pawnsToCheck.Count == 0)
            {
                return null;
            }

            var player = pawnsToCheck[0].Player;

            var posdata = PositionsData[player.Position];

            List<Pawn> res = new List<Pawn>();

            foreach (var pawn in pawnsToCheck)
            {
                var nextPos = SimulateNextPosition(pawn, posdata);
                if (nextPos != -1 && !safezones.Contains(nextPos))
                {
                    if (pawns.Exists(el =>
                    {
                        return el.Cell == nextPos && el.Player != player;
                    }))
                    {
                        res.Add(pawn);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Advances currentTurn cyclically and skips seats whose players have finished; for
        /// example, with three seats, seat 2 moves on to seat 0. If the loop comes back to the
        /// starting seat, no other player can move and the game is marked Complete.
        /// </summary>
        private void NextTurn()
        {
            int prevTurn = currentTurn;
            do
            {
                if (currentTurn == positions.Length - 1)
                {
                    currentTurn = 0;
                }
                else
                {
                    currentTurn++;
                }

            } while (IsPlayerTurnComplete(currentTurn) && currentTurn != prevTurn);

            if (currentTurn == prevTurn)
            {
                Status = GameStatus.Complete;
            }

            turnStatus = TurnStatus.DiceRoll;
        }

        /// <summary>
        /// Requires at least two added players.
        /// </summary>
        public bool CanStart()
        {
            return Players.Count > 1;
        }

        /// <summary>
        /// Seat 0 plays first and begins in the dice phase.
        /// </summary>
        public void Start()
        {
            currentTurn = 0;
            turnStatus = TurnStatus.DiceRoll;
            Status = GameStatus.InProgress;
        }

        /// <summary>
        /// Returns 0 outside the dice phase. Otherwise it rolls, then either switches to the Move
        /// phase when some pawn can use the roll or passes the turn, returning the roll in both
        /// cases.
        /// </summary>
        public int DiceRoll()
        {
            if (turnStatus != TurnStatus.DiceRoll)
            {
                return 0;
            }


            Position currentPos = positions[currentTurn];

            // With int arguments, Random.Range excludes the upper bound, so the roll is 1 to 6.
            DiceThrow = UnityEngine.Random.Range(1, 7);
            Debug.Log(string.Format("Dice - {0}, CurrentTurn - {1}",DiceThrow,CurrentTurnPlayer().Name));
            var currplayer = CurrentTurnPlayer();

            // A six with a pawn in base always gives a move.
            if (pawns.Exists((pwn) => { return pwn.Player.Id == currplayer.Id && pwn.Cell < 0; }) && DiceThrow == 6)
            {
                turnStatus = TurnStatus.Move;

            }
            else if (pawns.Exists(pwn => { return pwn.Player.Id == currplayer.Id && pwn.Cell > -1 && !(pwn.Cell + DiceThrow > PositionsData[pwn.Player.Position].HomeExit); }))
            {
                // Otherwise a pawn already on the board must be able to move without its cell plus
                // the roll passing HomeExit; a pawn two short of HomeExit cannot use a 4.
                turnStatus = TurnStatus.Move;

            }
            else
            {
                // No usable pawn: the turn passes straight to the next seat.
                NextTurn();
            }

            return DiceThrow;
        }

        /// <summary>
        /// Uses the same eligibility rule as DiceRoll, so a pawn listed here is one that DiceRoll
        /// counted when it chose the Move phase.
        /// </summary>
        public List<Pawn> PawnsWithValidMoves()
        {
            return pawns.FindAll((pwn) =>
            {
                return pwn.Player.Id == CurrentTurnPlayer().Id && (
                (DiceThrow == 6 && pwn.Cell == -1)
                ||
                (pwn.Cell != -1 && !(pwn.Cell + DiceThrow > PositionsData[pwn.Player.Position].HomeExit))
                );
            });
        }

        /// <summary>
        /// Applies DiceThrow to one of the current player's pawns, builds the cell path for the
        /// caller, resolves home arrival and captures, and then chooses the next phase.
        /// </summary>
        public Result Move(string pawnId)
        {
            if (turnStatus != TurnStatus.Move)
            {
                return new Result(MoveStatus.Stay, null, null, null, null);
            }

            List<Pawn> capturedPawns = null;

            bool stepsMoved = false;

            bool allowAnotherDice = false;

            var pawn = pawns.Find((pwn) =>
            {
                return pwn.Player.Id == CurrentTurnPlayer().Id && pwn.Id == pawnId;
            });
            // A pawn that is not found, belongs to another player, or is in base without a six is
            // rejected while the phase stays Move.
            if (pawn == null || (pawn != null && pawn.Cell == -1 && DiceThrow != 6))
            {
                return new Result(MoveStatus.Stay, null, null, null, null);
            }
            var posdata = PositionsData[positions[currentTurn]];
            int prev = pawn.Cell;
            List<int> path = new List<int>();
            // Collected before the move, so the result can report the other pawns that shared the
            // cell being left.
            var oldcellpawns = pawns.FindAll(pwn => { return pwn.Cell != -1 && pwn.Cell == pawn.Cell && pwn != pawn; });
            if (pawn.Cell == -1 && DiceThrow == 6)
            {
                pawn.Cell = posdata.Start;
                stepsMoved = true;
                // Entering from base earns no extra roll here; the six itself grants one in the
                // turn logic below.
                allowAnotherDice = false;
                path.Add(pawn.Cell);

            }
            else if (pawn.Cell + DiceThrow > posdata.Exit && pawn.Cell <= posdata.Exit)
            {
                // Path example with Exit 50 and HomeStart 52: cell 48 and a 4 give 49, 50, 52, 53.
                for (int i = pawn.Cell + 1; i <= posdata.Exit; i++)
                {
                    path.Add(i);
                }
                pawn.Cell = posdata.HomeStart + pawn.Cell + DiceThrow - posdata.Exit - 1;
                for (int i = posdata.HomeStart; i <= pawn.Cell; i++)
                {
                    path.Add(i);
                }
                stepsMoved = true;
                allowAnotherDice = true;
            }
            else if (pawn.Cell >= posdata.HomeStart && pawn.Cell < posdata.HomeExit)
            {
                // An overshoot inside the home column moves nothing, so stepsMoved stays false.
                if (pawn.Cell + DiceThrow <= posdata.HomeExit)
                {
                    pawn.Cell += DiceThrow;
                    for (int i = prev + 1; i <= pawn.Cell; i++)
                    {
                        path.Add(i);
                    }
                    stepsMoved = true;
                    allowAnotherDice = true;
                }
            }
            else if (pawn.Cell + DiceThrow > 51 && pawn.Cell <= 51)
            {
                // Cell 49 with a 5 ends on 2, and the path lists 0, 1, 2.
                pawn.Cell = pawn.Cell + DiceThrow - 51 - 1;

                for (int i = 0; i <= pawn.Cell; i++)
                {
                    path.Add(i);
                }

                stepsMoved = true;
                allowAnotherDice = true;
            }
            else if (!pawn.AtHome)
            {
                pawn.Cell += DiceThrow;
                for (int i = prev + 1; i <= pawn.Cell; i++)
                {
                    path.Add(i);
                }
                stepsMoved = true;
                allowAnotherDice = true;
            }



            MoveStatus status = MoveStatus.Stay;

            bool atHome = false;
            int position = 0;

            if (stepsMoved)
            {
                status = MoveStatus.Move;
                // Reaching HomeExit finishes the pawn and cancels the extra roll. If the player
                // has no unfinished pawn left, they get the next finishing place.
                if (pawn.Cell == posdata.HomeExit)
                {
                    pawn.AtHome = true;
                    allowAnotherDice = false;

                    atHome = !pawns.Exists((pwn) =>
                    {
                        return !pwn.AtHome && pwn.Player.Id == pawn.Player.Id;
                    });

                    if (atHome)
                    {
                        Winners.Add(pawn.Player);
                        position = Winners.Count;
                        // Play ends when only one player remains unfinished.
                        if (Players.Count - 1 == Winners.Count)
                        {
                            Status = GameStatus.Complete;
                        }
                    }
                }
                // On a non-safe cell, every pawn of another player there is sent back to base
                // (-1), and the capture cancels allowAnotherDice.
                if (!safezones.Contains(pawn.Cell))
                {
                    var capturedpawns = pawns.FindAll((pwn) =>
                     {
                         return pwn.Cell == pawn.Cell && pwn.Player.Id != pawn.Player.Id;
                     });

                    if (capturedpawns.Count > 0)
                    {
                        allowAnotherDice = false;
                        capturedPawns = new List<Pawn>();
                        status = MoveStatus.Capture;
                        for (int i = 0; i < capturedpawns.Count; i++)
                        {
                            capturedpawns[i].Cell = -1;
                            capturedPawns.Add(capturedpawns[i]);
                        }
                    }
                }

                // Without a capture, capturedPawns instead lists all pawns now sharing the cell
                // (the mover included) when there is more than one; status stays Move.
                if (capturedPawns == null)
                {
                    var pawnoncell = pawns.FindAll((pwn) =>
                    {
                        return pwn.Cell == pawn.Cell;
                    });

                    if (pawnoncell.Count > 1)
                    {
                        capturedPawns = new List<Pawn>();
                        for (int i = 0; i < pawnoncell.Count; i++)
                        {
                            capturedPawns.Add(pawnoncell[i]);
                        }
                    }
                }
            }

            // True while the mover's player still has any pawn not AtHome.
            bool allPawnsOutOfBase = pawns.Exists(pw => { return pw.Player.Id == pawn.Player.Id && !pw.AtHome; });

            // In order: a finished pawn with others left, or a capture, gives another roll; a
            // non-six move, or the player finishing, passes the turn; a six that moved a pawn
            // gives another roll. && binds tighter than || in these conditions.
            if (pawn.AtHome && allPawnsOutOfBase || status == MoveStatus.Capture)
            {
                turnStatus = TurnStatus.DiceRoll;
            }
            else if (allowAnotherDice && DiceThrow != 6 || (pawn.AtHome && !allPawnsOutOfBase))
            {
                NextTurn();
            }
            else if (!stepsMoved && DiceThrow == 6 && !allPawnsOutOfBase)
            {
                NextTurn();
            }
            else if (stepsMoved && DiceThrow == 6)
            {
                turnStatus = TurnStatus.DiceRoll;
            }

            // When no branch above matched, turnStatus stays Move. For example, a home-column
            // overshoot with a 3 leaves the same player to pick another pawn without rolling
            // again.
            return new Result(status, capturedPawns, pawn, path, oldcellpawns, atHome, position);
        }

        /// <summary>
        /// Throws if the current seat has no player in PositionPlayer.
        /// </summary>
        public Player CurrentTurnPlayer()
        {
            return PositionPlayer[positions[currentTurn]];
        }

        /// <summary>
        /// Looks up the current player again for each pawn tested.
        /// </summary>
        public List<Pawn> GetPawnsForCurrentPlayer()
        {
            return pawns.FindAll(pwn => { return pwn.Player.Id == CurrentTurnPlayer().Id; });
        }
    }
}
