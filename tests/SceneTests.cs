using System;
using System.IO;
using UnityEngine;

// Runs the game as the host example starts it, on a PlayerPrefs file of the test's own, and drives it
// with the host's commands, as a user types them.
public abstract class SceneTests : IDisposable
{
    /// <summary>
    /// Each test instance gets its own PlayerPrefs file, so stored values do not carry from one
    /// test to the next.
    /// </summary>
    private readonly string prefs = Path.Combine(Path.GetTempPath(), "ludo-prefs-" + Guid.NewGuid());
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter Printed = new StringWriter();

    protected SceneTests()
    {
        // Set before the first launch, so that even the first run reads this file.
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        // Output is captured before the launch, so what the launch prints is in Printed too.
        Console.SetOut(Printed);
        Relaunch();
    }

    // A new run of the program: the game's static fields start over, PlayerPrefs stay.
    protected void Relaunch()
    {
        // With both flags false the launch is a fresh start. MenuTests sets Restart to open the
        // game panel directly.
        GameManager.Restart = false;
        MenuManager.MainMenuRestart = false;
        LudoHost.Launch();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        // File.Delete does not throw when no prefs were ever written.
        File.Delete(prefs);
    }

    protected void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            LudoHost.Execute(command, Printed);
        }
    }

    protected static GameObject Find(string name)
    {
        return LudoHost.Find(name);
    }

    protected static bool Active(string name)
    {
        // activeInHierarchy is false when a parent is inactive, even if the object itself is
        // active.
        return Find(name).activeInHierarchy;
    }

    protected static GameManager Game
    {
        get { return Find("GameManager").GetComponent<GameManager>(); }
    }

    protected static string Place(string pawn)
    {
        return LudoHost.Place(Game, Find(pawn).transform.position);
    }

    protected void Roll(int value)
    {
        BoardTests.FixDice(value);
        // The wait lets the dice finish and any move made without a click end.
        Run("click GameManager RollDice", "wait 2");
    }

    protected void StartVsComputer(int players)
    {
        // The same steps a user takes in the menu: pick the count, close the panel, open the game,
        // then add the players.
        Run("click UserVScompPanel SetActive true", "click MenuManager HandleNoOfComp " + players, "click UserVScompPanel SetActive false",
            "click GamePlayPanel SetActive true", "click GameManager AddCompPlayers");
    }

    protected void StartLocal(int players)
    {
        Run("click playerselectionpanel SetActive true", "click MenuManager HandleNoOfPlayers " + players, "click playerselectionpanel SetActive false",
            "click GamePlayPanel SetActive true", "click GameManager AddPlayers");
    }
}
