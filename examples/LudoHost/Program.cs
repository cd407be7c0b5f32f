// The host's part of Unity, and no more: it loads scene 0, runs the player loop and turns typed commands into
// the calls that the scene's buttons and keys make, then prints what the screen shows.
//   click OBJECT METHOD [ARG]   a button's call on a named object or its component (ARG: int, bool, string,
//                               or the name of a sprite or an object)
//   key KEYCODE                 a key pressed for one frame
//   wait SECONDS                simulated time goes by
//   show                        what the screen shows
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class LudoHost
{
    /// <summary>
    /// Runs until input ends or Application.Quit sets the flag, which is checked before each read.
    /// A failing command prints its message and the loop goes on, keeping whatever state that
    /// command left.
    /// </summary>
    public static void Main()
    {
        Launch();
        string line;
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Execute(line, Console.Out);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    public static void Launch()
    {
        // Must come before the load, since PlayerLoop looks builders up by build index; one frame
        // then runs before the first command.
        PlayerLoop.scenes[0] = LudoScene.Build;
        SceneManager.LoadScene(0);
        PlayerLoop.Frame();
    }

    public static GameObject Find(string name)
    {
        // Searches every object, active or not, in creation order, so a repeated name such as
        // Slot0 gives the first one made.
        return PlayerLoop.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);
    }

    public static void Execute(string line, TextWriter output)
    {
        // A null separator splits on white space and keeps at most four words, so the last one
        // holds the rest of the line: "click X M a b" passes "a b" as the argument.
        var words = line.Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "click":
                Click(Find(words[1]), words[2], words.Length > 3 ? words[3] : null);
                // The frame lets Update and due coroutines act on the click. A key press runs its
                // own frame, wait runs as many frames as the time needs, and show runs none.
                PlayerLoop.Frame();
                break;
            case "key":
                PlayerLoop.PressKey(Enum.Parse<KeyCode>(words[1]));
                break;
            case "wait":
                // Invariant culture, so 0.5 parses the same in any locale.
                PlayerLoop.Wait(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "show":
                Show(output);
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    // Like a persistent call of a Unity button: a public method, property or field of the object or its components.
    private static void Click(GameObject target, string member, string arg)
    {
        // Tries the object itself, then its components in the order added, Transform first. On
        // each one, a method of that name taking one parameter (none if there is no argument) wins
        // over a writable property, which wins over a field. The first receiver with a match is
        // used.
        foreach (object receiver in new object[] { target }.Concat(target.GetComponents<Component>()))
        {
            var type = receiver.GetType();
            var method = type.GetMethods().FirstOrDefault(m => m.Name == member && m.GetParameters().Length == (arg == null ? 0 : 1));
            var property = type.GetProperty(member);
            var field = type.GetField(member);
            try
            {
                if (method != null)
                {
                    method.Invoke(receiver, arg == null ? null : new[] { Argument(method.GetParameters()[0].ParameterType, arg) });
                    return;
                }
                if (property != null && property.CanWrite)
                {
                    property.SetValue(receiver, Argument(property.PropertyType, arg));
                    return;
                }
                if (field != null)
                {
                    field.SetValue(receiver, Argument(field.FieldType, arg));
                    return;
                }
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the game's own exception with its stack, so Main prints its message
                // rather than the reflection wrapper's.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
        throw new ArgumentException(target.name + " has no " + member);
    }

    private static object Argument(Type type, string arg)
    {
        // Sprites come by name and objects through Find. A component is the first one of that type
        // on the named object. Anything else goes through Convert.ChangeType, so 3 becomes an int
        // and true a bool.
        if (type == typeof(Sprite))
        {
            return LudoScene.Sprites[arg];
        }
        if (type == typeof(GameObject))
        {
            return Find(arg);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Find(arg).GetComponents<Component>().First(type.IsInstanceOfType);
        }
        return Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static void Show(TextWriter output)
    {
        // Names and pictures come from index 0 of each pair, the profile panel's. Board lines show
        // one player per visible board name, marked highlighted only when its colour equals green
        // in all four channels.
        var menu = MenuManager.instance;
        var game = Find("GameManager").GetComponent<GameManager>();
        output.WriteLine("panels: " + string.Join(" ", LudoScene.Canvas.GetComponentsInChildren<Transform>()
            .Where(t => t.parent == LudoScene.Canvas).Select(t => t.name)));
        output.WriteLine("coins: " + menu.HUDCoins.text + ", in game " + menu.HUDGPCoins.text);
        output.WriteLine("names: " + string.Join(", ", new[] { game.player1Name, game.player2Name, game.player3Name, game.player4Name }.Select(n => n[0].text)));
        output.WriteLine("pictures: " + string.Join(", ", new[] { menu.player1Dps, menu.player2Dps, menu.player3Dps, menu.player4Dps }.Select(p => p[0].sprite.name)));
        if (menu.GamePlayPanel.activeInHierarchy)
        {
            for (int i = 0; i < 4; i++)
            {
                if (game.Players[i].gameObject.activeSelf)
                {
                    output.WriteLine("player " + game.Players[i].text
                        + (game.Players[i].color.Equals(UnityEngine.Color.green) ? " (highlighted)" : "")
                        + (game.Dice[i].activeSelf ? ", dice " + game.Dice[i].GetComponent<Animator>().GetInteger("Roll") : "")
                        + (game.winImages[i].gameObject.activeSelf ? ", " + game.winImages[i].sprite.name : ""));
                }
            }
            output.WriteLine("pawns: " + string.Join(", ", game.Pawns.Where(p => p.activeSelf).Select(p => p.name + " " + Place(game, p.transform.position))));
        }
        // An Animator that never played has a null state, which ?? turns into Idle, so only
        // objects that played a non-Idle state are listed.
        output.WriteLine("animations: " + string.Join(", ", PlayerLoop.Objects.Where(o => o.activeInHierarchy && (o.GetComponent<Animator>()?.state ?? "Idle") != "Idle")
            .Select(o => o.name + " " + o.GetComponent<Animator>().state)));
    }

    // The cell, base or home place nearest to a pawn: pawns that share a cell stand a little apart.
    public static string Place(GameManager game, Vector3 position)
    {
        // Ranks all 108 places by Manhattan distance. OrderBy is stable, so a tie goes to a cell,
        // then a base, then a home. A pawn at (12, 1) is 3 from Cell1 and 103 from Base1, which
        // gives cell 1.
        return new[] { game.Cells, game.pawnspaceholdersGroup, game.PawnsSafeHouse }
            .SelectMany(group => Enumerable.Range(0, group.childCount).Select(i => group.GetChild(i)))
            .OrderBy(t => Math.Abs(t.position.x - position.x) + Math.Abs(t.position.y - position.y))
            .Select(t => t.name.StartsWith("Cell") ? "cell " + t.name.Substring(4) : t.parent == game.PawnsSafeHouse ? "home" : "base")
            .First();
    }
}
