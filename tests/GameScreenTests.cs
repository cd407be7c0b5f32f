/*
 * Tests the game screen through the host's scene, using commands as a user would type them. Each
 * test starts a game from the menus with StartVsComputer or StartLocal, then fixes dice values
 * with Roll. Clicks and waits are sent through Run, and results are read back from active objects,
 * pawn places and the GameManager's fields. Waits give animations and computer turns time to
 * finish before a check.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;

// The game screen, from the host's scene.
public class GameScreenTests : SceneTests
{
    private static bool[] ActivePawns()
    {
        // Game.Pawns holds 16 pawns, four per seat in seat order; indexes 8 to 11 belong to the
        // third seat.
        return Game.Pawns.Select(p => p.activeSelf).ToArray();
    }

    private static bool[] ActiveNames()
    {
        return Game.Players.Select(p => p.gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void GameAgainstTwoComputersShowsThreePlayersWithPawnsAtBase()
    {
        StartVsComputer(3);
        // Three players fill the first three seats; the fourth name is hidden.
        Assert.Equal(new[] { true, true, true, false }, ActiveNames());
        Assert.Equal(new[] { "Player-1", "Computer-1", "Computer-2" }, Game.Players.Take(3).Select(p => p.text));
        Assert.Equal(Enumerable.Range(0, 16).Select(i => i < 12), ActivePawns());
        Assert.All(Game.Pawns.Take(12), p => Assert.Equal("base", Place(p.name)));
        Assert.True(Active("Dice0"));
        Assert.Equal(UnityEngine.Color.green, Game.Players[0].color);
    }

    [Fact]
    public void LocalGameForThreePeople()
    {
        StartLocal(3);
        Assert.Equal(new[] { true, true, true, false }, ActiveNames());
        Assert.Equal(Enumerable.Range(0, 16).Select(i => i < 12), ActivePawns());
        Assert.Equal(new[] { "Player-1", "Player-2", "Player-3" }, Game.Players.Take(3).Select(p => p.text));
    }

    [Fact]
    public void RollPassesTheTurnMarksMovablePawnsOrMovesTheOnlyOne()
    {
        StartLocal(2);
        Roll(3);
        // The dice animator plays DiceAnim with the Roll parameter set to the thrown value.
        Assert.Equal("DiceAnim", Find("Dice0").GetComponent<UnityEngine.Animator>().state);
        Assert.Equal(3, Find("Dice0").GetComponent<UnityEngine.Animator>().GetInteger("Roll"));
        // A 3 with every pawn in base passes the turn on to the player whose dice is Dice2.
        Assert.True(Active("Dice2"));

        Roll(6);
        // A 6 marks all four of that player's pawns with an active circle and makes their buttons
        // clickable.
        Assert.All(Enumerable.Range(8, 4), i => Assert.True(Game.Circle[i].activeSelf && Game.Pawns[i].GetComponent<Button>().interactable));
        Assert.Equal("MovablePawnCircle", Game.Circle[8].GetComponent<UnityEngine.Animator>().state);
        Run("click GameManager Move Pos3-Pawn1", "wait 1");
        // With one pawn out of base and the rest unable to leave on a 2, the pawn moves without a
        // click, from its start cell to cell 28.
        Roll(2);
        Assert.Equal("cell 28", Place("Pos3-Pawn1"));
        Assert.True(Active("Dice0"));
    }

    [Fact]
    public void PawnsOfThePlayerInTurnLeaveOnASixAndShareACellSideBySide()
    {
        StartLocal(2);
        Roll(6);
        // Only the player in turn can move a pawn: the click on the other player's pawn leaves it
        // in base.
        Run("click GameManager Move Pos3-Pawn0", "click GameManager Move Pos1-Pawn0", "wait 1");
        Assert.Equal("base", Place("Pos3-Pawn0"));
        Assert.Equal("cell 0", Place("Pos1-Pawn0"));
        Assert.True(Active("Dice0"));

        Roll(6);
        Run("click GameManager Move Pos1-Pawn1", "wait 1");
        Assert.Equal("cell 0", Place("Pos1-Pawn1"));
        Assert.Equal("cell 0", Place("Pos1-Pawn0"));
        // Two pawns on the same cell are drawn at different positions.
        Assert.NotEqual(Find("Pos1-Pawn0").transform.position, Find("Pos1-Pawn1").transform.position);
    }

    [Fact]
    public void LandingOnAPawnOutsideTheSafeCellsSendsItToItsBase()
    {
        StartLocal(2);
        // The first six brings the pawn out to cell 0; the four sixes after it take it to 24, and
        // the 4 that follows moves it on its own to 28.
        foreach (int value in new[] { 6, 6, 6, 6, 6 })
        {
            Roll(value);
            Run("click GameManager Move Pos1-Pawn0", "wait 2");
        }
        Roll(4);
        Assert.Equal("cell 28", Place("Pos1-Pawn0"));
        Roll(6);
        Run("click GameManager Move Pos3-Pawn0", "wait 1");
        Roll(2);
        // The long wait lets the captured pawn travel back to its base; Dice2 stays active because
        // the capture gives another roll.
        Run("wait 10");
        Assert.Equal("cell 28", Place("Pos3-Pawn0"));
        Assert.Equal("base", Place("Pos1-Pawn0"));
        Assert.True(Active("Dice2"));
    }

    [Fact]
    public void ComputerPlaysItsTurnByItself()
    {
        StartVsComputer(2);
        // The human's 3 passes the turn to the computer; the 6 is fixed before the computer
        // throws.
        BoardTests.FixDice(3);
        Run("click GameManager RollDice", "wait 1.6");
        BoardTests.FixDice(6);
        // Waits up to 60 one-second steps for the turn to come back to the human.
        for (int i = 0; i < 60 && !Active("Dice0"); i++)
        {
            Run("wait 1");
        }
        Assert.NotEqual("base", Place("Pos3-Pawn0"));
        Assert.True(Active("Dice0"));
    }

    [Fact]
    public void GameAgainstTheComputerIsPlayedToItsEnd()
    {
        // A fixed seed makes the dice sequence repeat from run to run; the loop is capped at 3000
        // iterations.
        UnityEngine.Random.InitState(7);
        StartVsComputer(2);
        for (int turn = 0; turn < 3000 && !Active("GameOverPanel"); turn++)
        {
            if (Active("Dice0"))
            {
                Run("click GameManager RollDice", "wait 2");
                for (int i = 0; i < 4; i++)
                {
                    // All four pawns are clicked, so that whichever pawn can move after the roll
                    // gets moved.
                    Run("click GameManager Move Pos1-Pawn" + i);
                }
            }
            Run("wait 1");
        }
        Assert.True(Active("GameOverPanel"));
        Assert.Contains(Game.winImages, image => image.gameObject.activeSelf && image.sprite.name == "rank1");
        Assert.Contains("Ad shown: video", Printed.ToString());
        Run("click MenuManager showleaderboard");
        // The score of 100 is what is reported to the leaderboard by the end of this game.
        Assert.Contains("Leaderboard LEADERBOARD_ID_PLACEHOLDER: 100", Printed.ToString());
    }

    [Fact]
    public void PlayAgainKeepsTheNumberOfPlayersAndMainMenuTakesTheNewChoice()
    {
        StartVsComputer(2);
        Run("click GameManager PlayAgainORMainMenu true");
        Assert.True(Active("MainMenuPanel"));
        Assert.False(Active("GamePlayPanel"));
        StartVsComputer(4);
        // After PlayAgainORMainMenu true, the player count from the previous game (two) is kept,
        // not the 4 chosen.
        Assert.Equal(new[] { true, false, true, false }, ActiveNames());

        Run("click GameManager PlayAgainORMainMenu false");
        StartVsComputer(4);
        // After PlayAgainORMainMenu false, the new choice of four players is used.
        Assert.Equal(new[] { true, true, true, true }, ActiveNames());
    }

    [Fact]
    public void TypedNamesGoToThePlayersLabelsAndPlayerOnesIsKept()
    {
        Run("click GameManager Onprofilecontinue 2", "click NameInput text Ann", "click GameManager OnTextclick",
            "click GameManager Onprofilecontinue 1", "click NameInput text Bob", "click GameManager OnTextclick");
        // A name typed for a player goes on both of that player's labels.
        Assert.Equal(new[] { "Ann", "Ann" }, Game.player2Name.Select(t => t.text));
        Assert.Equal(new[] { "Bob", "Bob" }, Game.player1Name.Select(t => t.text));

        Relaunch();
        // After a relaunch, player one's name comes back from PlayerPrefs, and player two's label
        // goes back to its default.
        Assert.Equal(new[] { "Bob", "Bob" }, Game.player1Name.Select(t => t.text));
        Assert.Equal("Player-2", Game.player2Name[0].text);
        Assert.Equal("Bob", Game.commontext.text);
    }
}
