// The host's part: scene 0 of the game, with just the objects that MenuManager, GameManager, FBLogin and
// AdsManager use, wired as the Unity scene wires them. Sprites are blank placeholders: only their names.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class LudoScene
{
    /// <summary>
    /// Fifteen name-only sprites: five pictures, dice1 to dice6 and rank1 to rank4, keyed by name.
    /// Build hands them out, and the host's Argument looks a sprite up here by the name typed in a
    /// click.
    /// </summary>
    public static readonly Dictionary<string, Sprite> Sprites = new[] { "commonpic", "avatar1", "avatar2", "avatar3", "avatar4" }
        .Concat(Enumerable.Range(1, 6).Select(i => "dice" + i))
        .Concat(Enumerable.Range(1, 4).Select(i => "rank" + i))
        .ToDictionary(name => name, name => new Sprite { name = name });

    /// <summary>
    /// Set by each Build; Show reports its active direct children as the panels.
    /// </summary>
    public static Transform Canvas;

    /// <summary>
    /// The GameObject constructor adds the object to PlayerLoop's list, so Find sees it. A null
    /// parent leaves it at the root. When made inactive, its behaviours get no Awake, Start or
    /// Update, and Show's panel list leaves it out.
    /// </summary>
    private static GameObject Make(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    private static T Make<T>(string name, Transform parent) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Children are named child plus an index from 0 and laid 10 apart on x at height y, so Cells
    /// runs from Cell0 at (0, 0) to Cell75 at (750, 0). The heights used below (0, -100, -200) keep
    /// cells, bases and homes apart for the host's nearest-place search.
    /// </summary>
    private static Transform Group(string name, Transform parent, int count, string child, float y)
    {
        var group = Make(name, parent).transform;
        for (int i = 0; i < count; i++)
        {
            Make(child + i, group).transform.position = new Vector3(i * 10, y, 0);
        }
        return group;
    }

    // Children named for the number of players they stand for, each with a label and a tick.
    private static GameObject Choices(string name, Transform parent)
    {
        var group = Make(name, parent);
        for (int k = 2; k <= 4; k++)
        {
            var choice = Make(k + "Players", group.transform).transform;
            Make("Label", choice);
            // Only the tick under 4Players starts active.
            Make("Tick", choice, k == 4);
        }
        return group;
    }

    /// <summary>
    /// Registered as scene 0's builder, it only creates and links objects. PlayerLoop sends Awake
    /// and then Start afterwards, in creation order, so FBLogin's and AdsManager's Awake come
    /// before MenuManager's and GameManager's.
    /// </summary>
    public static void Build()
    {
        Canvas = new GameObject("Canvas").transform;
        Make<FBLogin>("FBLogin", null);
        Make<AdsManager>("AdsManager", null);
        var menu = Make<MenuManager>("MenuManager", null);
        var game = Make<GameManager>("GameManager", null);

        // Only LoginPanel and TopHud start active, so until something changes Show lists just
        // these two as panels.
        menu.LoginPanel = Make("LoginPanel", Canvas);
        menu.ProfilePanel = Make("ProfilePanel", Canvas, false);
        menu.playerselectionpanel = Make("playerselectionpanel", Canvas, false);
        menu.UserVScompPanel = Make("UserVScompPanel", Canvas, false);
        menu.MainMenuPanel = Make("MainMenuPanel", Canvas, false);
        menu.GoToMenuPanel = Make("GoToMenuPanel", Canvas, false);
        menu.GamePlayPanel = Make("GamePlayPanel", Canvas, false);
        menu.QuitGamePanel = Make("QuitGamePanel", Canvas, false);
        // One object serves both managers, so showing or hiding it through either is seen by the
        // other.
        menu.GameOverPanel = game.GameOverPanelGM = Make("GameOverPanel", Canvas, false);
        menu.TopHud = Make("TopHud", Canvas);
        menu.FBLogin_btn = Make("FBLogin_btn", menu.LoginPanel.transform);
        menu.TopHudGP = Make("TopHudGP", Canvas, false);
        // Show treats an Animator that has never played as Idle.
        menu.TopHudGP.AddComponent<Animator>();
        menu.NocoinsOverlay = Make("NocoinsOverlay", Canvas, false);
        menu.HUDCoins = Make<Text>("HUDCoins", menu.TopHud.transform);
        menu.HUDGPCoins = Make<Text>("HUDGPCoins", menu.TopHudGP.transform);
        menu.UISystem = Make("UISystem", null);
        menu.UISystem.AddComponent<Animator>();

        // Each group gets four slots, Slot0 to Slot3, and is shared by both managers. The same
        // slot names recur under the second panel, where Find only reaches the first one made.
        menu.Selection_Panel_vertical_group = game.Selection_Panel_vertical_group =
            Group("Selection_Panel_vertical_group", menu.playerselectionpanel.transform, 4, "Slot", 0).gameObject;
        menu.Selection_Panel_vertical_group2 = game.Selection_Panel_vertical_group2 =
            Group("Selection_Panel_vertical_group2", menu.UserVScompPanel.transform, 4, "Slot", 0).gameObject;
        menu.Selection_Panel_Horizontal_group = Choices("Selection_Panel_Horizontal_group", menu.playerselectionpanel.transform);
        menu.Selection_Panel_Horizontal_group2 = Choices("Selection_Panel_Horizontal_group2", menu.UserVScompPanel.transform);

        // Player n's name and picture stand on the profile panel and on the board.
        var board = menu.GamePlayPanel.transform;
        menu.profileDp = Make<Image>("profileDp", menu.ProfilePanel.transform);
        menu.profileDp.sprite = menu.commonpic = Sprites["commonpic"];
        game.commonTextinput = Make<Text>("NameInputText", menu.ProfilePanel.transform);
        game.commontext = Make<InputField>("NameInput", menu.ProfilePanel.transform);
        game.commontext.textComponent = game.commonTextinput;
        // Each player has a pair of texts and a pair of pictures: index 0 on the profile panel,
        // index 1 on the board. The board name is the same Text as Players[n - 1]. Player 2, for
        // example, starts as Player-2 with avatar2 in both places.
        game.Players = new Text[4];
        var names = new Text[4][];
        var pictures = new Image[4][];
        for (int n = 1; n <= 4; n++)
        {
            game.Players[n - 1] = Make<Text>("BoardName" + n, board);
            names[n - 1] = new[] { Make<Text>("ProfileName" + n, menu.ProfilePanel.transform), game.Players[n - 1] };
            pictures[n - 1] = new[] { Make<Image>("ProfilePic" + n, menu.ProfilePanel.transform), Make<Image>("BoardPic" + n, board) };
            foreach (var name in names[n - 1])
            {
                name.text = "Player-" + n;
            }
            foreach (var picture in pictures[n - 1])
            {
                picture.sprite = Sprites["avatar" + n];
            }
        }
        game.player1Name = names[0];
        game.player2Name = names[1];
        game.player3Name = names[2];
        game.player4Name = names[3];
        menu.player1Dps = pictures[0];
        menu.player2Dps = pictures[1];
        menu.player3Dps = pictures[2];
        menu.player4Dps = pictures[3];

        // 76 cells, 16 bases and 16 homes. Pawns keep position (0, 0, 0) until moved, which the
        // host reports as cell 0.
        game.Cells = Group("Cells", board, 76, "Cell", 0);
        game.pawnspaceholdersGroup = Group("PawnsPlaceHolders", board, 16, "Base", -100);
        game.PawnsSafeHouse = Group("PawnsSafeHouse", board, 16, "Home", -200);
        var stacking = Make("MorePawnPositions", board).transform;
        // Five stacking offsets: Stack0 at the origin and the others 2 away on each diagonal.
        game.MorePawnPositions = new[] { new Vector3(0, 0, 0), new Vector3(2, 2, 0), new Vector3(-2, 2, 0), new Vector3(2, -2, 0), new Vector3(-2, -2, 0) }
            .Select((offset, i) => { var t = Make("Stack" + i, stacking).transform; t.position = offset; return t; }).ToArray();

        game.Pawns = new GameObject[16];
        game.Circle = new GameObject[16];
        for (int i = 0; i < 16; i++)
        {
            // Named in blocks of four: i = 6 gives Pos2-Pawn2 (6 / 4 + 1 = 2, 6 % 4 = 2), so pawns
            // 0 to 3 are Pos1's and 12 to 15 are Pos4's.
            var pawn = game.Pawns[i] = Make("Pos" + (i / 4 + 1) + "-Pawn" + (i % 4), board);
            pawn.AddComponent<Button>();
            pawn.AddComponent<Image>();
            pawn.AddComponent<Animator>();
            game.Circle[i] = Make("Circle" + i, pawn.transform, false);
            game.Circle[i].AddComponent<Animator>();
        }
        // Arrays are references, so PawnScaleAnim and Pawns are one array, and a change through
        // either shows in the other.
        game.PawnScaleAnim = game.Pawns;

        game.Dice = new GameObject[4];
        game.DiceImg = new Image[4];
        game.winImages = new Image[4];
        game.winParticles = new GameObject[4];
        game.WinPositionsBG = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Dice start hidden; while one is shown, Show prints its Animator's Roll integer.
            game.Dice[i] = Make("Dice" + i, board, false);
            game.DiceImg[i] = game.Dice[i].AddComponent<Image>();
            game.Dice[i].AddComponent<Animator>();
            game.WinPositionsBG[i] = Make("WinPositionBG" + i, board, false);
            // The background and its image both start hidden; Show checks only the image's own
            // flag.
            game.winImages[i] = Make("WinImage" + i, game.WinPositionsBG[i].transform).AddComponent<Image>();
            game.winImages[i].gameObject.SetActive(false);
            game.winParticles[i] = Make("WinParticles" + i, board, false);
        }
        // img[0] is dice1 through img[5] as dice6, and WinImg[0] is rank1 through WinImg[3] as
        // rank4.
        game.img = Enumerable.Range(1, 6).Select(i => Sprites["dice" + i]).ToArray();
        game.WinImg = Enumerable.Range(1, 4).Select(i => Sprites["rank" + i]).ToArray();

        var sounds = Make("Sounds", null);
        game.DiceSound = Make<AudioSource>("DiceSound", sounds.transform);
        game.TokenCaptured = Make<AudioSource>("TokenCaptured", sounds.transform);
        game.TokenMoved = Make<AudioSource>("TokenMoved", sounds.transform);
        game.WinningSound = Make<AudioSource>("WinningSound", sounds.transform);
        game.bgmusic = Make<AudioSource>("bgmusic", sounds.transform);
        game.sixroll = Make<AudioSource>("sixroll", sounds.transform);
    }
}
