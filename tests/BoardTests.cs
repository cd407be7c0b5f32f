/*
 * Tests the Ludo rules on a Board driven directly, without the scene. Each test builds a board
 * with NewBoard, places pawns by setting Cell and AtHome by hand, then fixes the next die value
 * with FixDice before each DiceRoll. It then checks what Move, PawnsWithValidMoves and the
 * computer-choice queries return, and whose turn it is. FixDice reseeds UnityEngine.Random, which
 * is global state, so parallel test runs are switched off for the assembly.
 */
using System.Collections.Generic;
using System.Linq;
using Ludo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules of the game, through Board as GameManager drives it.
public class BoardTests
{
    // Fixes the dice so that the next throw is the value asked for.
    internal static void FixDice(int value)
    {
        // Tries seeds 1, 2, 3 and so on until the first Range(1, 7) draw for that seed equals
        // value, then reseeds with the same seed so that the next draw repeats it. Range with int
        // bounds gives 1 to 6, so a value outside that range never ends the loop.
        int seed = 0;
        do
        {
            UnityEngine.Random.InitState(++seed);
        }
        while (UnityEngine.Random.Range(1, 7) != value);
        UnityEngine.Random.InitState(seed);
    }

    private static int Throw(Board board, int value)
    {
        // The dice must be fixed right before DiceRoll; any other Random call between the two
        // would use up the fixed draw.
        FixDice(value);
        return board.DiceRoll();
    }

    // As GameManager.Init does it: 1 → Green and Yellow, 2 → Green, Red, Yellow, 3 → all four.
    private static Board NewBoard(int number)
    {
        var board = new Board();
        // For number 2, Take(3) gives Green, Red and Yellow, so three players are added even
        // though SetNoOfPlayers gets 2.
        var colors = number == 1 ? new[] { Color.Green, Color.Yellow } : new[] { Color.Green, Color.Red, Color.Yellow, Color.Blue }.Take(number + 1).ToArray();
        foreach (var color in colors)
        {
            // The player's name is the color's name, which is what the tests compare
            // CurrentTurnPlayer().Name against.
            board.AddPlayer("player-" + (int)color, color.ToString(), color, PlayerType.Human);
        }
        board.Start();
        board.SetNoOfPlayers(number);
        return board;
    }

    private static Pawn PawnOf(Board board, Color color, int index)
    {
        // Ids run from "Pawn0" to "Pawn3"; if no pawn of that color has the id, Find returns null.
        return board.pawns.Find(p => p.Color == color && p.Id == "Pawn" + index);
    }

    [Fact]
    public void PawnLeavesBaseOnlyOnASixOntoItsStartCellWithAnotherRoll()
    {
        var board = NewBoard(1);
        Assert.True(board.CanStart());
        // With all pawns in base, a 3 gives no valid move and Green's turn passes to Yellow.
        Assert.Equal(3, Throw(board, 3));
        Assert.Empty(board.PawnsWithValidMoves());
        Assert.Equal(Color.Yellow.ToString(), board.CurrentTurnPlayer().Name);

        Throw(board, 6);
        Assert.Equal(4, board.PawnsWithValidMoves().Count);
        var res = board.Move("Pawn2");
        Assert.Equal(MoveStatus.Move, res.Status);
        // Yellow's pawn leaves base onto cell 26, and Yellow keeps the turn because it threw a
        // six.
        Assert.Equal(26, PawnOf(board, Color.Yellow, 2).Cell);
        Assert.Equal(Color.Yellow.ToString(), board.CurrentTurnPlayer().Name);
        Assert.Equal(2, Throw(board, 2));
    }

    [Fact]
    public void PawnMovesByTheThrowAndTheTurnPassesUnderSix()
    {
        var board = NewBoard(2);
        PawnOf(board, Color.Green, 0).Cell = 5;
        Throw(board, 4);
        // Pawn1 is still in base, and a 4 cannot bring it out.
        Assert.Equal(MoveStatus.Stay, board.Move("Pawn1").Status);
        var res = board.Move("Pawn0");
        Assert.Equal(new List<int> { 6, 7, 8, 9 }, res.Path);
        Assert.Equal(9, PawnOf(board, Color.Green, 0).Cell);
        Assert.Equal(Color.Red.ToString(), board.CurrentTurnPlayer().Name);
        // Red now has the turn and its Pawn0 is in base, so moving it with the 4 is refused.
        Assert.Equal(MoveStatus.Stay, board.Move("Pawn0").Status);
    }

    [Fact]
    public void RedWrapsFrom51To0()
    {
        var board = NewBoard(3);
        PawnOf(board, Color.Red, 0).Cell = 49;
        // Green throws first and has nothing on the board, so this 1 only passes the turn to Red;
        // the 4 is Red's.
        Throw(board, 1);
        Throw(board, 4);
        var res = board.Move("Pawn0");
        // 49 + 4 = 53, which is one past 52 and wraps to cell 1.
        Assert.Equal(1, PawnOf(board, Color.Red, 0).Cell);
        Assert.Equal(new List<int> { 0, 1 }, res.Path);
    }

    [Fact]
    public void PawnTurnsIntoItsHomeColumnAndReachesHomeOnTheExactCount()
    {
        var board = NewBoard(1);
        var pawn = PawnOf(board, Color.Green, 0);
        pawn.Cell = 48;
        PawnOf(board, Color.Green, 1).Cell = 52;
        Throw(board, 6);
        Assert.Equal(MoveStatus.Stay, board.Move("Pawn1").Status);
        // Pawn1 goes back to base here; left on 52, it could move by the 3 thrown later, and the
        // test needs that 3 to give no valid move.
        PawnOf(board, Color.Green, 1).Cell = -1;
        board.Move("Pawn0");
        Assert.Equal(55, pawn.Cell);

        // The 6 kept Green in turn; from 55 a 3 would pass 57, so no pawn can move and the turn
        // goes to Yellow.
        Throw(board, 3);
        Assert.Empty(board.PawnsWithValidMoves());
        Assert.Equal(Color.Yellow.ToString(), board.CurrentTurnPlayer().Name);
        Throw(board, 3);
        // Yellow's 3 passes the turn back to Green; a 2 takes the pawn from 55 exactly to 57.
        Throw(board, 2);
        var res = board.Move("Pawn0");
        Assert.True(pawn.AtHome);
        Assert.Equal(57, pawn.Cell);
        Assert.False(res.GameOver);
        // Green keeps the turn after reaching home, and the next throw is still accepted.
        Assert.Equal(Color.Green.ToString(), board.CurrentTurnPlayer().Name);
        Assert.Equal(5, Throw(board, 5));
    }

    [Fact]
    public void CaptureOutsideTheSafeCellsSendsThePawnToItsBaseWithAnotherRoll()
    {
        var board = NewBoard(1);
        PawnOf(board, Color.Green, 0).Cell = 5;
        PawnOf(board, Color.Green, 1).Cell = 4;
        PawnOf(board, Color.Yellow, 0).Cell = 9;
        PawnOf(board, Color.Yellow, 1).Cell = 8;
        Throw(board, 4);
        var res = board.Move("Pawn0");
        Assert.Equal(MoveStatus.Capture, res.Status);
        Assert.Equal(-1, PawnOf(board, Color.Yellow, 0).Cell);
        // The capture gives Green another roll.
        Assert.Equal(Color.Green.ToString(), board.CurrentTurnPlayer().Name);

        Throw(board, 4);
        res = board.Move("Pawn1");
        Assert.Equal(MoveStatus.Move, res.Status);
        // Landing on cell 8 leaves Yellow's pawn there, and both pawns are reported in res.Pawns.
        Assert.Equal(8, PawnOf(board, Color.Yellow, 1).Cell);
        Assert.Equal(2, res.Pawns.Count);
    }

    [Fact]
    public void FinishedPlayersGetTheirRankAndTheGameCompletesWhenOneIsLeft()
    {
        var board = NewBoard(2);
        foreach (var color in new[] { Color.Green, Color.Red })
        {
            for (int i = 0; i < 4; i++)
            {
                var pawn = PawnOf(board, color, i);
                // Three pawns of each color are put at home, and the fourth one cell before its
                // HomeExit, so a throw of 1 finishes the player.
                pawn.Cell = Board.PositionsData[pawn.Player.Position].HomeExit - (i == 3 ? 1 : 0);
                pawn.AtHome = i < 3;
            }
        }
        Throw(board, 1);
        var res = board.Move("Pawn3");
        Assert.True(res.GameOver);
        Assert.Equal(1, res.Position);
        // Green finishes first, but Red and Yellow are still playing, so the game goes on.
        Assert.Equal(GameStatus.InProgress, board.Status);
        Assert.Equal(Color.Red.ToString(), board.CurrentTurnPlayer().Name);

        Throw(board, 1);
        res = board.Move("Pawn3");
        Assert.Equal(2, res.Position);
        // Once Red finishes, only Yellow is left, so the game is complete.
        Assert.Equal(GameStatus.Complete, board.Status);
        Assert.Equal(Color.Yellow.ToString(), board.CurrentTurnPlayer().Name);
    }

    [Fact]
    public void ComputerFindsCapturesHomeSafeCellsAndFinishes()
    {
        var board = NewBoard(1);
        var pawns = board.GetPawnsForCurrentPlayer();
        pawns[0].Cell = 2;
        pawns[1].Cell = 49;
        pawns[2].Cell = 54;
        pawns[3].Cell = 18;
        PawnOf(board, Color.Yellow, 0).Cell = 5;
        PawnOf(board, Color.Yellow, 1).Cell = 21;
        // With a 3: pawn 0 goes 2→5 onto Yellow, pawn 1 goes 49→52, pawn 2 goes 54→57, and pawn 3
        // goes 18→21, where Yellow's pawn sits.
        Throw(board, 3);
        var movable = board.PawnsWithValidMoves();
        Assert.Equal(new[] { pawns[0] }, board.CanCapturePawns(movable));
        Assert.Equal(new[] { pawns[1], pawns[2] }, board.CanEnterHome(movable));
        Assert.Equal(new[] { pawns[2] }, board.CanExitHome(movable));
        Assert.Equal(new[] { pawns[3] }, board.CanEnterSafePosition(movable));
        Assert.Null(board.CanEnterSafePosition(new List<Pawn>()));

        board.Move(pawns[3].Id);
        // Green's 3 passed the turn to Yellow; with a 6, only Yellow's two pawns in base are
        // expected to reach a safe cell.
        Throw(board, 6);
        Assert.Equal(new[] { PawnOf(board, Color.Yellow, 2), PawnOf(board, Color.Yellow, 3) }, board.CanEnterSafePosition(board.PawnsWithValidMoves()));
    }

    [Fact]
    public void CapturedPawnGoesBackAlongTheCornersToItsStartCell()
    {
        var board = NewBoard(3);
        // Captured pawns travel back from cell 20 through 18 and 17 to 13.
        Assert.Equal(new List<int> { 20, 18, 17, 13 }, board.CalculatePath(20, Position.Pos2));
        var path = board.CalculatePath(5, Position.Pos3);
        Assert.Equal(5, path.First());
        // The second cell of the path is not checked.
        Assert.Equal(new List<int> { 51, 49, 44, 43, 38, 36, 31, 30, 26 }, path.Skip(2).ToList());
    }
}
