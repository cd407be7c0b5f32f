/*
 * Runs a four-seat Ludo scene in Unity. Menu handlers pick the seat count and whether seats are
 * human or computer, and Init builds a new Board with those seats. Each turn then goes RollDice →
 * DiceAnim → a pawn tap through Move(string) or PlayComputerTurn → MovePawn → the Move coroutine →
 * Highlight. The Board holds the rules and game state, and this class maps its results onto 16
 * pawn objects, board cell transforms and HUD elements: pawns through GetPawnGOIndex, seat HUD
 * entries through the number after "player-" in a player id. The fields isAnimating, DiceThrow,
 * OldText and OldDice pass state between these coroutines, and board is only set once Init has
 * run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Ludo;


public class GameManager : MonoBehaviour
{
    public GameObject[] pawnslastsibling;

    /// <summary>
    /// One less than the seat count: 1, 2 and 3 make Init add two, three and four players. The Add
    /// methods set it from the selection panel on a fresh start and reuse it unchanged on a replay.
    /// </summary>
    public int NoOfMultiPlayers = 3;

    public enum Gametype
    {
        VsComp,
        VsPlayer
    }

    /// <summary>
    /// Static, so it is shared by all instances. AddCompPlayers or AddPlayers set it just before
    /// Init, and Init reads it to choose Human or Computer seats.
    /// </summary>
    public static Gametype GameTypeNow;

    /// <summary>
    /// Seat name labels indexed by the number in a player id, so "player-2" uses Players[2]; Dice
    /// and DiceImg use the same index.
    /// </summary>
    public Text[] Players;
    /// <summary>
    /// Sixteen pawn objects in four blocks of four, one block per board Position as given by
    /// posStartIndex; the order within a block follows the number in the pawn id.
    /// </summary>
    public GameObject[] Pawns;
    public AudioSource DiceSound,TokenCaptured,TokenMoved,PlayerClock,WinningSound,bgmusic,sixroll;


    /// <summary>
    /// Board cell transforms, filled in Start from the descendants of Cells and indexed by the cell
    /// numbers the Board returns in Path and Pawn.Cell.
    /// </summary>
    [SerializeField]
    private Transform[] positions;
    public Transform Cells;

    /// <summary>
    /// Starting slot for each pawn, indexed like Pawns; pawns are sent here at game start and when
    /// captured.
    /// </summary>
    [SerializeField]
    private Transform[] pawnsPlaceHolder;
    public Transform pawnspaceholdersGroup;
    /// <summary>
    /// Per-pawn end slots, indexed like Pawns, appended as the last waypoint when a move leaves a
    /// pawn with AtHome set.
    /// </summary>
    [SerializeField]
    private Transform[] pawnsHomePlaceHolders;
    public Transform PawnsSafeHouse;


    /// <summary>
    /// multiselect panel group
    /// </summary>
    public GameObject Selection_Panel_vertical_group,Selection_Panel_vertical_group2;
    
    /// <summary>
    /// Offset of each seat's block inside Pawns; UpdatePositionText also divides it by 4 to get a
    /// seat index from 0 to 3.
    /// </summary>
    Dictionary<Position, int> posStartIndex = new Dictionary<Position, int>()
    {
        { Position.Pos1, 0 },
        { Position.Pos2, 4 },
        { Position.Pos3, 8 },
        { Position.Pos4, 12 }
    };

    /// <summary>
    /// Maps the first four characters of the string given to Move(string) onto a board Position; an
    /// unknown prefix throws KeyNotFoundException.
    /// </summary>
    Dictionary<string, Position> strPosLookup = new Dictionary<string, Position>()
    {
        { "Pos1", Position.Pos1 },
        { "Pos2", Position.Pos2 },
        { "Pos3", Position.Pos3 },
        { "Pos4", Position.Pos4 }
    };
    public GameObject[] Dice;
    public Image [] DiceImg;
    public Sprite [] img;
    public Image[] winImages;
    public Sprite[] WinImg;
    /// <summary>
    /// Replaced on every Init call; turn order, dice values and move results all come from it.
    /// </summary>
    private Board board;
    /// <summary>
    /// Label and dice shown for the previous turn, so Highlight can reset them before it marks the
    /// new turn player.
    /// </summary>
    private Text OldText;
    private GameObject OldDice;
    /// <summary>
    /// Last roll, 0 until the first roll. Highlight uses DiceThrow - 1 to pick the dice face
    /// sprite, and PlayComputerTurn checks it for a six.
    /// </summary>
    private int DiceThrow;
    /// <summary>
    /// RollDice sets this and DiceAnim clears it when it finishes, so a roll requested while the
    /// dice is animating is ignored.
    /// </summary>
    private bool isAnimating;

    public GameObject[] Circle,PawnScaleAnim, winParticles,WinPositionsBG;
    private List<Pawn> AnimatingPawns;
    /// <summary>
    /// Reference points whose offsets from element 0 become the Distances used to spread stacked
    /// pawns around one cell.
    /// </summary>
    public Transform[] MorePawnPositions;
    public GameObject GameOverPanelGM;
    /// <summary>
    /// Static replay flag set by PlayAgainORMainMenu. When it is true and
    /// MenuManager.MainMenuRestart is false, the Add methods reuse NoOfMultiPlayers instead of
    /// reading the selection panel again.
    /// </summary>
    public static bool Restart;
    public static string GamePlayingType;

    public Text playerNameInTopHUD,playerNameInTopHUD_A;

    public Text commonTextinput;
    public Text[] player1Name;
    public Text[] player2Name;
    public Text[] player3Name;
    public Text[] player4Name;
    public InputField commontext;

    /// <summary>
    /// Profile (1 to 4) whose name the shared text field edits; static and shared by all instances.
    /// </summary>
    public static int profileoneditno = 1;

    /// <summary>
    /// Selects profile n for editing and fills the shared InputField with the first name label of
    /// that profile. For n outside 1 to 4 the field keeps the text EnterName.
    /// </summary>
    public void Onprofilecontinue(int n)
    {
        profileoneditno = n;
        commontext.text = "EnterName";
        if (n==1)
        {
            commontext.text = player1Name[0].text;
        } else if (n==2)
        {
            commontext.text = player2Name[0].text;
           
        } else if (n==3)
        {
            commontext.text = player3Name[0].text;

        } else if (n==4)
        {
            commontext.text = player4Name[0].text;
        }

       
    }

    /// <summary>
    /// Copies commonTextinput's text into every name label of the profile chosen by
    /// Onprofilecontinue. Only profile 1 is also written to Preferences.PlayerName, so Start
    /// restores only that name.
    /// </summary>
    public void OnTextclick()
    {
        if (profileoneditno==1)
        {
            for (int i = 0; i < player1Name.Length; i++)
            {
            
                player1Name[i].text = commonTextinput.text;
                Preferences.PlayerName = commonTextinput.text;
            }
           
        } else if (profileoneditno==2)
        {
            for (int i = 0; i < player2Name.Length; i++)
            {

                player2Name[i].text = commonTextinput.text;
            }
            
        } else if (profileoneditno == 3)
        {
            for (int i = 0; i < player3Name.Length; i++)
            {

                player3Name[i].text = commonTextinput.text;
            }
            
        }
        else if (profileoneditno == 4)
        {
            for (int i = 0; i < player4Name.Length; i++)
            {

                player4Name[i].text = commonTextinput.text;
            }
            
        }
    }

    

    private void Start()
    {

        // Only the profile 1 name is persisted, so only the player1Name labels and the input field
        // are restored.
        if (Preferences.PlayerName!=null)
        {
            for (int i = 0; i < player1Name.Length; i++)
            {

                player1Name[i].text = Preferences.PlayerName;
                commontext.text = Preferences.PlayerName;
            }
        }

        if (Preferences.FirstVisit)
        {
            MenuManager.instance.ProfilePanel.SetActive(false);
        }


        // GetComponentsInChildren also returns the parent's own Transform, so it is removed;
        // without that the parent would take a slot in positions.
        HashSet<Transform> transforms = new HashSet<Transform>(Cells.GetComponentsInChildren<Transform>());
        transforms.Remove(Cells.transform);
        positions = transforms.ToArray();

        //get Pawns PlaceHolder
        HashSet<Transform> placeholdertransforms = new HashSet<Transform>(pawnspaceholdersGroup.GetComponentsInChildren<Transform>());
        // The same pattern builds the starting slots and the end slots. pawnsPlaceHolder needs at
        // least 16 entries, or the loop below throws.
        placeholdertransforms.Remove(pawnspaceholdersGroup.transform);
        pawnsPlaceHolder = placeholdertransforms.ToArray();

        ////get Pawns HomePlaceHolder
        HashSet<Transform> pawnsHometransforms = new HashSet<Transform>(PawnsSafeHouse.GetComponentsInChildren<Transform>());
        pawnsHometransforms.Remove(PawnsSafeHouse.transform);
        pawnsHomePlaceHolders = pawnsHometransforms.ToArray();

        // Pawns and pawnsPlaceHolder are paired by index. Scale 1.3 is the off-board pawn size,
        // and Move applies it again when a captured pawn is sent back.
        for (int i = 0; i < 16; i++)
        {
            iTween.MoveTo(Pawns[i], iTween.Hash("position", pawnsPlaceHolder[i].position, "easing", "linear", "time", 0.3f));
            Pawns[i].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f); // (too small Pawns width on the board )
        }


    }

    /// <summary>
    /// Resets the pawns to their starting slots, builds a new Board with two to four seats and
    /// opens the first turn through Highlight. The two-seat game uses ids player-0 and player-2,
    /// which matches the labels 0 and 2 that the Add methods show. MorePawnPositions must hold at
    /// least five entries.
    /// </summary>
    private void Init(int totalplayerstoplay)
    {
        for (int i = 0; i < 16; i++)
        {
            iTween.MoveTo(Pawns[i], iTween.Hash("position", pawnsPlaceHolder[i].position, "easing", "linear", "time", 0.3f));
            Pawns[i].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f); //Restore for too small Pawns width on the board 
            bgmusic.Stop(); 
        }


        // A new Board drops all state from the earlier game.
        board = new Board();

        if (GameTypeNow==Gametype.VsComp)
        {

        
            // totalplayerstoplay is NoOfMultiPlayers: 1 gives two seats, 2 gives three and 3 gives
            // four; any other value adds no players.
            if (totalplayerstoplay == 1)
            {
                board.AddPlayer("player-0", " Player", Ludo.Color.Green, PlayerType.Human);
                board.AddPlayer("player-2", "Computer", Ludo.Color.Yellow, PlayerType.Computer);
                // Only computer seats get their label text set here; human seat labels keep their
                // scene or profile text.
                Players[2].text = "Computer";
            }
            else if (totalplayerstoplay == 2)
            {
                board.AddPlayer("player-0", "Player", Ludo.Color.Green, PlayerType.Human);
                board.AddPlayer("player-1", "Computer-1", Ludo.Color.Red, PlayerType.Computer);
                Players[1].text = "Computer-1";
                board.AddPlayer("player-2", "Computer-2", Ludo.Color.Yellow, PlayerType.Computer);
                Players[2].text = "Computer-2";
            }
            else if (totalplayerstoplay == 3)
            {
                board.AddPlayer("player-0", "Player-1", Ludo.Color.Green, PlayerType.Human);
                board.AddPlayer("player-1", "Computer-1", Ludo.Color.Red, PlayerType.Computer);
                Players[1].text = "Computer-1";
                board.AddPlayer("player-2", "Computer-2", Ludo.Color.Yellow, PlayerType.Computer);
                Players[2].text = "Computer-2";
                board.AddPlayer("player-3", "Computer-3", Ludo.Color.Blue, PlayerType.Computer);
                Players[3].text = "Computer-3";
            }
        } else
        {
         if (totalplayerstoplay == 1)
            {
                board.AddPlayer("player-0", "Player-1", Ludo.Color.Green, PlayerType.Human);
                board.AddPlayer("player-2", "Player-2", Ludo.Color.Yellow, PlayerType.Human);
            }
            else if (totalplayerstoplay == 2)
            {
                board.AddPlayer("player-0", "Player-1", Ludo.Color.Green, PlayerType.Human);
                board.AddPlayer("player-1", "Player-2", Ludo.Color.Red, PlayerType.Human);
                board.AddPlayer("player-2", "Player-3", Ludo.Color.Yellow, PlayerType.Human);
            }
            else if (totalplayerstoplay == 3)
            {
                board.AddPlayer("player-0", "Player-1", Ludo.Color.Green, PlayerType.Human);
                board.AddPlayer("player-1", "Player-2", Ludo.Color.Red, PlayerType.Human);
                board.AddPlayer("player-2", "Player-3", Ludo.Color.Yellow, PlayerType.Human);
                board.AddPlayer("player-3", "Player-4", Ludo.Color.Blue, PlayerType.Human);
            }
        }
        // Highlight reads board.CurrentTurnPlayer(), so it is called only after the seats are
        // added and the board is started.
        board.Start();
        board.SetNoOfPlayers(totalplayerstoplay);
        Highlight();

        //Keep in mind the formula for getting the distances 
        Vector3 dist1 = (MorePawnPositions[1].position - MorePawnPositions[0].position);
        // Each offset is a reference point minus MorePawnPositions[0]. Move adds Distances[i] to a
        // cell position to place the i-th pawn of a stack, so three pawns on one cell land at cell
        // + Distances[0], cell + Distances[1] and cell + Distances[2].
        Distances.Add(dist1);
        Debug.Log(dist1.ToString());
        Vector3 dist2 = (MorePawnPositions[2].position - MorePawnPositions[0].position);
        Distances.Add(dist2);
        Debug.Log(dist2.ToString());
        Vector3 dist3 = (MorePawnPositions[3].position - MorePawnPositions[0].position);
        Distances.Add(dist3);
        Debug.Log(dist3.ToString());
        Vector3 dist4 = (MorePawnPositions[4].position - MorePawnPositions[0].position);
        Distances.Add(dist4);
        Debug.Log(dist4.ToString());

    }

    /// <summary>
    /// Filled by Init and indexed by a pawn's place within the stack on one cell.
    /// </summary>
    private List<Vector3> Distances = new List<Vector3>();

    /// <summary>
    /// Counts the entries of t whose own GameObject is active; activeSelf ignores parent objects,
    /// and an empty array gives 0.
    /// </summary>
    public int ChildCountActiveinArray(Image [] t)
    {
        int count = 0;
        for (int i = 0; i < t.Length; i++)
        {
            if (t[i].gameObject.activeSelf)
            {
                count++;
            }
        }
        return count;
    }
    
    /// <summary>
    /// Iterating a Transform visits only its direct children, so nested objects are not counted.
    /// </summary>
    public int ChildCountActive(Transform t)
    {
        int count = 0;
        foreach (Transform child in t)
        {
            if (child.gameObject.activeSelf)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    ///  VsComp 
    /// </summary>
    public void AddCompPlayers()
    {
        // Starts a game against computer seats. On a fresh start, the number of active children of
        // the second selection panel sets the seat count. Two active children give
        // NoOfMultiPlayers 1 (pawns 0-3 and 8-11, labels 0 and 2), three give 2 (pawns 0-11) and
        // four give 3 (all 16). On a replay the stored NoOfMultiPlayers is used. Any other child
        // count leaves NoOfMultiPlayers and pawn visibility as they were.
        if (Restart == false || MenuManager.MainMenuRestart == true)
        { //if its not 2nd playing

            if (ChildCountActive(Selection_Panel_vertical_group2.transform) == 2)
            {
                NoOfMultiPlayers = 1;

                // Pawns[i + 4] refers to the next block: this loop shows 0-3 and hides 4-7, and
                // the next loop shows 8-11 and hides 12-15.
                for (int i = 0; i < 4; i++)
                {
                    Pawns[i].SetActive(true);
                    Pawns[i + 4].SetActive(false);
                }

                for (int i = 8; i < 8 + 4; i++)
                {
                    Pawns[i].SetActive(true);
                    Pawns[i + 4].SetActive(false);

                }
                Players[0].gameObject.SetActive(true);
                Players[1].gameObject.SetActive(false);
                Players[2].gameObject.SetActive(true);
                Players[3].gameObject.SetActive(false);

            }
            else if (ChildCountActive(Selection_Panel_vertical_group2.transform) == 3)
            {
                NoOfMultiPlayers = 2;
                for (int i = 0; i < 12; i++)
                {
                    Pawns[i].SetActive(true);
                }
                for (int i = 12; i < 16; i++)
                {
                    Pawns[i].SetActive(false);
                }
                Players[0].gameObject.SetActive(true);
                Players[1].gameObject.SetActive(true);
                Players[2].gameObject.SetActive(true);
                Players[3].gameObject.SetActive(false);
            }
            else if (ChildCountActive(Selection_Panel_vertical_group2.transform) == 4)
            {
                NoOfMultiPlayers = 3;
                for (int i = 0; i < 16; i++)
                {
                    Pawns[i].SetActive(true);
                }
                Players[0].gameObject.SetActive(true);
                Players[1].gameObject.SetActive(true);
                Players[2].gameObject.SetActive(true);
                Players[3].gameObject.SetActive(true);
            }
        }
        else
        {
            // Replay branch: the same layouts as above, chosen by the count kept from the previous
            // game.
            if (NoOfMultiPlayers == 1)
            {

                for (int i = 0; i < 4; i++)
                {
                    Pawns[i].SetActive(true);
                    Pawns[i + 4].SetActive(false);
                }

                for (int i = 8; i < 8 + 4; i++)
                {
                    Pawns[i].SetActive(true);
                    Pawns[i + 4].SetActive(false);

                }
                Players[0].gameObject.SetActive(true);
                Players[1].gameObject.SetActive(false);
                Players[2].gameObject.SetActive(true);
                Players[3].gameObject.SetActive(false);

            }
            else if (NoOfMultiPlayers == 2)
            {
                for (int i = 0; i < 12; i++)
                {
                    Pawns[i].SetActive(true);
                }
                for (int i = 12; i < 16; i++)
                {
                    Pawns[i].SetActive(false);
                }
                Players[0].gameObject.SetActive(true);
                Players[1].gameObject.SetActive(true);
                Players[2].gameObject.SetActive(true);
                Players[3].gameObject.SetActive(false);

            }
            else if (NoOfMultiPlayers == 3)
            {
                for (int i = 0; i < 16; i++)
                {
                    Pawns[i].SetActive(true);
                }
                Players[0].gameObject.SetActive(true);
                Players[1].gameObject.SetActive(true);
                Players[2].gameObject.SetActive(true);
                Players[3].gameObject.SetActive(true);

            }
        }
        // Must be set before Init, which reads it to decide seat types.
        GameTypeNow = Gametype.VsComp;
        Init(NoOfMultiPlayers);
    }


    /// <summary>
    ///  VsPlayers
    /// </summary>
    public void AddPlayers()
    {
        // Same flow as AddCompPlayers, but it reads the first selection panel and sets VsPlayer,
        // so Init makes every seat Human.
        if (Restart == false || MenuManager.MainMenuRestart == true)
        { //if its not 2nd playing

            if (ChildCountActive(Selection_Panel_vertical_group.transform) == 2)
            {
                NoOfMultiPlayers = 1;

                for (int i = 0; i < 4; i++)
                {
                    Pawns[i].SetActive(true);
                    Pawns[i + 4].SetActive(false);
                }

                for (int i = 8; i < 8 + 4; i++)
                {
                    Pawns[i].SetActive(true);
                    Pawns[i + 4].SetActive(false);

                }
                Players[0].gameObject.SetActive(true);
                Players[1].gameObject.SetActive(false);
                Players[2].gameObject.SetActive(true);
                Players[3].gameObject.SetActive(false);

            }
            else if (ChildCountActive(Selection_Panel_vertical_group.transform) == 3)
            {
                NoOfMultiPlayers = 2;
                for (int i = 0; i < 12; i++)
                {
                    Pawns[i].SetActive(true);
                }
                for (int i = 12; i < 16; i++)
                {
                    Pawns[i].SetActive(false);
                }
                Players[0].gameObject.SetActive(true);
                Players[1].gameObject.SetActive(true);
                Players[2].gameObject.SetActive(true);
                Players[3].gameObject.SetActive(false);
            }
            else if (ChildCountActive(Selection_Panel_vertical_group.transform) == 4)
            {
                NoOfMultiPlayers = 3;
                for (int i = 0; i < 16; i++)
                {
                    Pawns[i].SetActive(true);
                }
                Players[0].gameObject.SetActive(true);
                Players[1].gameObject.SetActive(true);
                Players[2].gameObject.SetActive(true);
                Players[3].gameObject.SetActive(true);
            }
        }
        else
        {
            if (NoOfMultiPlayers == 1)
            {

                for (int i = 0; i < 4; i++)
                {
                    Pawns[i].SetActive(true);
                    Pawns[i + 4].SetActive(false);
                }

                for (int i = 8; i < 8 + 4; i++)
                {
                    Pawns[i].SetActive(true);
                    Pawns[i + 4].SetActive(false);

                }
                Players[0].gameObject.SetActive(true);
                Players[1].gameObject.SetActive(false);
                Players[2].gameObject.SetActive(true);
                Players[3].gameObject.SetActive(false);

            }
            else if (NoOfMultiPlayers == 2)
            {
                for (int i = 0; i < 12; i++)
                {
                    Pawns[i].SetActive(true);
                }
                for (int i = 12; i < 16; i++)
                {
                    Pawns[i].SetActive(false);
                }
                Players[0].gameObject.SetActive(true);
                Players[1].gameObject.SetActive(true);
                Players[2].gameObject.SetActive(true);
                Players[3].gameObject.SetActive(false);

            }
            else if (NoOfMultiPlayers == 3)
            {
                for (int i = 0; i < 16; i++)
                {
                    Pawns[i].SetActive(true);
                }
                Players[0].gameObject.SetActive(true);
                Players[1].gameObject.SetActive(true);
                Players[2].gameObject.SetActive(true);
                Players[3].gameObject.SetActive(true);

            }
        }
        GameTypeNow = Gametype.VsPlayer;
        Init(NoOfMultiPlayers);
    }



    public void PlayAgainORMainMenu( bool playAgain)
    {
        // Records whether the next game is a replay and switches the UI back to the main menu; the
        // next AddPlayers or AddCompPlayers call reads Restart.
        Restart = playAgain;
        MenuManager.instance.LoginPanel.SetActive(false);
        MenuManager.instance.GamePlayPanel.SetActive(false);
        MenuManager.instance.TopHudGP.SetActive(false);
        MenuManager.instance.MainMenuPanel.SetActive(true);
        MenuManager.instance.TopHud.SetActive(true);
    }

    /// <summary>
    /// Moves the turn marker. It sets the previous label back to white and hides the previous dice,
    /// then turns the current player's label green and shows that seat's dice with the last rolled
    /// face. The seat index is the id suffix, so "player-2" gives 2. On a Computer seat each call
    /// starts another PlayComputerTurn coroutine.
    /// </summary>
    public void Highlight()
    {

        if (OldText != null)
        {
            OldText.color = UnityEngine.Color.white;
        }


        if (OldDice != null)
        {
            OldDice.SetActive(false);
        }
        string turnPlayerId = board.CurrentTurnPlayer().Id;

        turnPlayerId = turnPlayerId.Replace("player-", string.Empty);

        Players[int.Parse(turnPlayerId)].color = UnityEngine.Color.green;
        // DiceThrow 0 means no roll has happened yet and would index img[-1]; a roll of 6 shows
        // img[5].
        if (DiceThrow != 0)
        {
            DiceImg[int.Parse(turnPlayerId)].sprite = img[DiceThrow - 1];
        }
        Dice[int.Parse(turnPlayerId)].SetActive(true);
        OldText = Players[int.Parse(turnPlayerId)];
        OldDice = Dice[int.Parse(turnPlayerId)];
        if (board.CurrentTurnPlayer().Type == PlayerType.Computer)
        {
            Debug.Log("isAnimating : " + isAnimating);
            StartCoroutine(PlayComputerTurn());
        }
    }

    /// <summary>
    /// Plays every roll of one computer turn: wait 1 s, roll, then wait 2 s so DiceAnim (1.5 s) has
    /// finished before a pawn is chosen and moved. The loop repeats while the board keeps the turn
    /// with the same player. Nothing runs once the board status is Complete.
    /// </summary>
    IEnumerator PlayComputerTurn()
    {
        if (board.Status != GameStatus.Complete)
        {
            Player computer = board.CurrentTurnPlayer();

            do
            {
                yield return new WaitForSeconds(1f);

                RollDice();

                yield return new WaitForSeconds(2);

                var pawns = board.PawnsWithValidMoves();

                pawns.ForEach(Debug.Log);

                if (pawns != null && pawns.Count > 0)
                {
                    //play piece
                    Pawn play = null;

                    // Selection order: the only movable pawn; on a six, a pawn with Cell -1;
                    // otherwise a capture, then entering home, then a safe cell, then leaving
                    // home, each taking the first match in its list. Find returns null when no
                    // pawn has Cell -1, which falls through to that chain.
                    if (pawns.Count == 1 || DiceThrow == 6)
                    {
                        if (pawns.Count == 1)
                        {
                            play = pawns[0];
                        }
                        else if (DiceThrow == 6)
                        {
                            play = pawns.Find(el => el.Cell == -1);//try find the piece at home
                        }
                    }

                    if (play == null && pawns.Count >= 1)
                    {
                        var captures = board.CanCapturePawns(pawns);

                        if (captures != null && captures.Count > 0)
                        {
                            play = captures[0];
                        }
                        else
                        {
                            var homers = board.CanEnterHome(pawns);

                            if (homers != null && homers.Count > 0)
                            {
                                play = homers[0];
                            }
                            else
                            {
                                var safer = board.CanEnterSafePosition(pawns);
                                if (safer != null && safer.Count > 0)
                                {
                                    play = safer[0];
                                }
                                else
                                {
                                    var exits = board.CanExitHome(pawns);
                                    if (exits != null && exits.Count > 0)
                                    {
                                        play = exits[0];
                                    }
                                }
                            }
                        }
                    }

                    // Random fallback, used when none of the rules above picked a pawn.
                    if (play == null)
                    {
                        play = pawns[Random.Range(0, pawns.Count - 1)];
                    }


                    // Returns the movable pawns' circle and scale animators to Idle before the
                    // move.
                    StartCoroutine(CircleAnim("Idle", "Idle"));

                    MovePawn(play.Id);
                }


            } while (computer == board.CurrentTurnPlayer());

            yield return null;
        }
    }

    /// <summary>
    /// Maps a board pawn to its slot in Pawns: the seat block offset plus the number after "Pawn"
    /// in its id. For example, Pawn2 of a Pos3 player gives 8 + 2 = 10. An id with no number after
    /// Pawn throws FormatException.
    /// </summary>
    int GetPawnGOIndex(Pawn pawn)
    {
        int index = int.Parse(pawn.Id.Replace("Pawn", string.Empty));

        return posStartIndex[pawn.Player.Position] + index;
    }


    /// <summary>
    /// Animates one board move result. First it disables input on every pawn; DiceAnim enables the
    /// movable ones again after the next roll. Then it branches on the result: a move with
    /// Pawn.AtHome, a plain move, or a capture, which also sends each captured pawn back to its
    /// starting slot. Stacks are redrawn on the cell that was left (OldCellPawns) and on the cell
    /// reached (Pawns). After that it passes the turn through Highlight if the board has moved on,
    /// and shows the rank when res.GameOver is set.
    /// </summary>
    IEnumerator Move(Result res)
    {

        for (int i = 0; i < 16; i++)
        {
            Pawns[i].GetComponent<Button>().interactable = false;
            Pawns[i].GetComponent<Image>().raycastTarget = false;
        }


        TokenMoved.Play();
        StartCoroutine(CircleAnim("Idle", "Idle"));

        int pawnGOIndex = GetPawnGOIndex(res.Pawn);


        if (res.Status == MoveStatus.Move || res.Status == MoveStatus.Capture)
        {
            List<Transform> pathTransforms = null;

            // Waypoints are built only for a path of several cells, or a single cell when
            // Pawn.AtHome is set. Otherwise pathTransforms stays null and the branches below tween
            // straight to positions[Pawn.Cell].
            if (res.Path.Count > 1)
            {
                pathTransforms = new List<Transform>();
                foreach (var p in res.Path)
                {
                    pathTransforms.Add(positions[p]);
                }
            }
            else if (res.Path.Count >= 1 && res.Pawn.AtHome)
            {
                //res.Pawn.AtHome - true - moving out to start a game

                pathTransforms = new List<Transform>();
                foreach (var p in res.Path)
                {
                    pathTransforms.Add(positions[p]);
                }
            }

            GameObject pawnGameObject = Pawns[pawnGOIndex];

            float animationTime;
            // AtHome branch. The time is counted before the end slot is added, so a 4-cell path
            // takes 4 × 0.3 = 1.2 s although the tween has 5 waypoints. The pawn shrinks to 0.5
            // only after the wait.
            if (res.Status == MoveStatus.Move && res.Pawn.AtHome)
            {
                //res.Pawn.AtHome - true - moving out to start a game
                if (pathTransforms == null)
                {
                    animationTime = 0.3f;
                    iTween.MoveTo(pawnGameObject, iTween.Hash("position", positions[res.Pawn.Cell].position, "easing", "linear", "time", animationTime));
                }
                else
                {
                    animationTime = pathTransforms.Count * 0.3f;
                    Transform exitPoint = pawnsHomePlaceHolders[pawnGOIndex];
                    pathTransforms.Add(exitPoint);
                    iTween.MoveTo(pawnGameObject, iTween.Hash("path", pathTransforms.ToArray(), "easing", "linear", "time", animationTime));
                }

                yield return new WaitForSeconds(animationTime);
               
                    pawnGameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

                

            }
            else if (res.Status == MoveStatus.Move && !res.Pawn.AtHome)
            {
             



                // Single-step move. First the cell just left: one remaining pawn goes back to the
                // cell centre at full size, and two or more are spread with Distances at 0.7
                // scale.
                if (pathTransforms == null)
                {
                    //only if a  pawn comes back on the same new path if its friend is in the same path place then . sort that problem here


                    if (res.OldCellPawns != null && 
                        res.OldCellPawns.Count == 1)
                        {
                        GameObject backandforwardPawn = Pawns[GetPawnGOIndex(res.OldCellPawns[0])];

                      
                            Vector3 point1 = this.positions[res.OldCellPawns[0].Cell].position;
                             iTween.MoveTo(backandforwardPawn, iTween.Hash("position", point1, "time", 0.3f));
                               backandforwardPawn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        
                }
                    else if (res.OldCellPawns!=null && res.OldCellPawns.Count>1)
                    {
                        for (int i = 0; i < res.OldCellPawns.Count; i++)
                        {
                            GameObject backandforwardPawn = Pawns[GetPawnGOIndex(res.OldCellPawns[i])];
                            Vector3 point1 = this.positions[res.OldCellPawns[i].Cell].position;
                            Vector3 newPos = point1 + Distances[i];
                            iTween.MoveTo(backandforwardPawn, iTween.Hash("position", newPos, "time", 0.3f));
                            backandforwardPawn.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                        }
                    }

                    // Then the cell reached. If more than one pawn is listed there, each goes to
                    // cell + Distances[i] at 0.7 scale and the moving pawn gets no separate tween;
                    // otherwise the moving pawn alone moves to the centre at scale 1.
                    if (res.Pawns != null && res.Pawns.Count > 1)
                    {
                        for (int i = 0; i < res.Pawns.Count; i++)
                        {
                            GameObject friendPawn = Pawns[GetPawnGOIndex(res.Pawns[i])];
                            Vector3 point1 = this.positions[res.Pawn.Cell].position;
                            Vector3 newPos = point1 + Distances[i];
                            iTween.MoveTo(friendPawn, iTween.Hash("position", newPos, "time", 0.3f));
                               friendPawn.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                        }
                    }
                    else
                    {
                      
                        animationTime = 0.3f;
                       
                        iTween.MoveTo(pawnGameObject, iTween.Hash("position", positions[res.Pawn.Cell].position, "easing", "linear", "time", animationTime));
                        pawnGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                }
                else
                {
                    //only if a  pawn comes back on the same new path if its friend is in the same path place then . sort that problem here

                  
                    Debug.Log(res.Pawns);
                    Debug.Log(res.Pawn);

                    // Multi-cell move: stacks are handled as in the single-step case, but a lone
                    // moving pawn follows the waypoints.
                    if (res.OldCellPawns != null &&
                       res.OldCellPawns.Count == 1)
                    {
                        GameObject backandforwardPawn = Pawns[GetPawnGOIndex(res.OldCellPawns[0])];


                        Vector3 point1 = this.positions[res.OldCellPawns[0].Cell].position;
                        iTween.MoveTo(backandforwardPawn, iTween.Hash("position", point1, "time", 0.3f));
                        backandforwardPawn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                    }
                    else if (res.OldCellPawns != null && res.OldCellPawns.Count > 1)
                    {
                        for (int i = 0; i < res.OldCellPawns.Count; i++)
                        {
                            GameObject backandforwardPawn = Pawns[GetPawnGOIndex(res.OldCellPawns[i])];
                            Vector3 point1 = this.positions[res.OldCellPawns[i].Cell].position;
                            Vector3 newPos = point1 + Distances[i];
                            iTween.MoveTo(backandforwardPawn, iTween.Hash("position", newPos, "time", 0.3f));
                            backandforwardPawn.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                        }
                    }


                    if (res.Pawns != null && res.Pawns.Count > 1)
                    {
                        for (int i = 0; i < res.Pawns.Count; i++)
                        {
                            GameObject friendPawn = Pawns[GetPawnGOIndex(res.Pawns[i])];
                            Vector3 point1 = this.positions[res.Pawn.Cell].position;
                            Vector3 newPos = point1 + Distances[i];
                            iTween.MoveTo(friendPawn, iTween.Hash("position", newPos, "time", 0.3f));
                            friendPawn.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                        }
                    }
                    else
                    {
                        // A lone pawn follows every waypoint at 0.3 s each, so six cells take 1.8
                        // s.
                        animationTime = pathTransforms.Count * 0.3f;
                        iTween.MoveTo(pawnGameObject, iTween.Hash("path", pathTransforms.ToArray(), "time", animationTime));
                        pawnGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                }

                // A fixed 0.3 s wait, whatever the path length, before the turn check below.
                yield return new WaitForSeconds(0.3f);
            }
            else if (res.Status == MoveStatus.Capture && res.Pawns != null)
            {
                // Capture branch. It runs only when the board lists captured pawns in res.Pawns; a
                // Capture result without that list gets no animation here.
                TokenCaptured.Play();
                //capture
                if (pathTransforms == null)
                {
                    //only if a  pawn comes back on the same new path if its friend is in the same path place then . sort that problem here
                    


                    if (res.OldCellPawns != null &&
                    res.OldCellPawns.Count == 1)
                    {
                        GameObject backandforwardPawn = Pawns[GetPawnGOIndex(res.OldCellPawns[0])];


                        Vector3 point1 = this.positions[res.OldCellPawns[0].Cell].position;
                        iTween.MoveTo(backandforwardPawn, iTween.Hash("position", point1, "time", 0.3f));
                        backandforwardPawn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                    }
                    else if (res.OldCellPawns != null && res.OldCellPawns.Count > 1)
                    {
                        for (int i = 0; i < res.OldCellPawns.Count; i++)
                        {
                            GameObject backandforwardPawn = Pawns[GetPawnGOIndex(res.OldCellPawns[i])];
                            Vector3 point1 = this.positions[res.OldCellPawns[i].Cell].position;
                            Vector3 newPos = point1 + Distances[i];
                            iTween.MoveTo(backandforwardPawn, iTween.Hash("position", newPos, "time", 0.3f));
                            backandforwardPawn.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                        }
                    }

                    // Here res.Pawns holds the captured pawns, so two or more are first fanned out
                    // around the capture cell before the loop below sends them back.
                    if (res.Pawns != null && res.Pawns.Count > 1)
                    {
                        for (int i = 0; i < res.Pawns.Count; i++)
                        {
                            GameObject friendPawn = Pawns[GetPawnGOIndex(res.Pawns[i])];
                            Vector3 point1 = this.positions[res.Pawn.Cell].position;
                            Vector3 newPos = point1 + Distances[i];
                            iTween.MoveTo(friendPawn, iTween.Hash("position", newPos, "time", 0.3f));
                            friendPawn.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                        }
                    }
                    else
                    {
                        animationTime = 0.3f;
                        iTween.MoveTo(pawnGameObject, iTween.Hash("position", positions[res.Pawn.Cell].position, "easing", "linear", "time", animationTime));
                        pawnGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                }
                else
                {
                    ////only if a  pawn comes back on the same new path if its friend is in the same path place then . sort that problem here
                    
                    if (res.OldCellPawns != null &&
                     res.OldCellPawns.Count == 1)
                    {
                        GameObject backandforwardPawn = Pawns[GetPawnGOIndex(res.OldCellPawns[0])];


                        Vector3 point1 = this.positions[res.OldCellPawns[0].Cell].position;
                        iTween.MoveTo(backandforwardPawn, iTween.Hash("position", point1, "time", 0.3f));
                        backandforwardPawn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                    }
                    else if (res.OldCellPawns != null && res.OldCellPawns.Count > 1)
                    {
                        for (int i = 0; i < res.OldCellPawns.Count; i++)
                        {
                            GameObject backandforwardPawn = Pawns[GetPawnGOIndex(res.OldCellPawns[i])];
                            Vector3 point1 = this.positions[res.OldCellPawns[i].Cell].position;
                            Vector3 newPos = point1 + Distances[i];
                            iTween.MoveTo(backandforwardPawn, iTween.Hash("position", newPos, "time", 0.3f));
                            backandforwardPawn.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                        }
                    }

 
                    if (res.Pawns != null && res.Pawns.Count > 1)
                    {
                        for (int i = 0; i < res.Pawns.Count; i++)
                        {
                            GameObject friendPawn = Pawns[GetPawnGOIndex(res.Pawns[i])];
                            Vector3 point1 = this.positions[res.Pawn.Cell].position;
                            Vector3 newPos = point1 + Distances[i];
                            iTween.MoveTo(friendPawn, iTween.Hash("position", newPos, "time", 0.3f));
                            friendPawn.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                        }
                    }
                    else
                    {
                        animationTime = pathTransforms.Count * 0.3f;
                        iTween.MoveTo(pawnGameObject, iTween.Hash("path", pathTransforms.ToArray(), "time", animationTime));
                        pawnGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                    yield return new WaitForSeconds(0.3f);
                }

                // Sends each captured pawn back along the waypoints from board.CalculatePath for
                // the capture cell and its owner's Position, then to its starting slot. Each
                // waypoint takes 0.3 s, and the pawn gets the 1.3 off-board scale again. For
                // example, a 3-cell path plus the slot gives 4 waypoints and 1.2 s.
                for (int i = 0; i < res.Pawns.Count; i++)
                {
                    int pawnheldGOIndex = GetPawnGOIndex(res.Pawns[i]);
                    pawnGameObject = Pawns[pawnheldGOIndex];
                    List<int> capturedpath = this.board.CalculatePath(res.Pawn.Cell, res.Pawns[i].Player.Position);
                    if (pathTransforms == null)
                    {
                        pathTransforms = new List<Transform>();
                    }
                    else
                    {
                        pathTransforms.Clear();
                    }

                    pathTransforms = new List<Transform>();
                    foreach (var p in capturedpath)
                    {
                        pathTransforms.Add(positions[p]);
                    }
                    pathTransforms.Add(pawnsPlaceHolder[pawnheldGOIndex]);
                    animationTime = pathTransforms.Count * 0.3f;
                    iTween.MoveTo(pawnGameObject, iTween.Hash("path", pathTransforms.ToArray(), "time", animationTime, "easing", "linear"));
                    pawnGameObject.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                }
            }
        }

        // Highlight runs only when the board has moved the turn on. A player who keeps the turn
        // keeps the marker, and for a computer PlayComputerTurn's loop takes the next roll.
        if (res.Pawn.Player != board.CurrentTurnPlayer())
        {
            Highlight();
        }

        // res.Position is the finishing rank passed to UpdatePositionText.
        if (res.GameOver)
        {
            Debug.Log(res.Pawn.Player.Name + "has won");
            StartCoroutine(UpdatePositionText(res.Pawn.Player.Position, res.Position));
        }
    }

    /// <summary>
    /// Shows a finisher's rank on their seat. The index is the block offset divided by 4 (Pos1 → 0
    /// … Pos4 → 3), only that seat's particles stay on, and rank 1 shows WinImg[0]. When the whole
    /// game is complete it waits 2 s, then opens the game-over panel, reports the score and calls
    /// the ads manager.
    /// </summary>
    IEnumerator UpdatePositionText(Position pos, int rank)
    {
        int index = this.posStartIndex[pos] / 4;

        for(int i = 0; i < winParticles.Length; i++)
        {
            if(i == index)
            {
                winParticles[i].SetActive(true);
            }
            else
            {
                winParticles[i].SetActive(false);
            }

        }
        WinningSound.Play();
        winImages[index].gameObject.SetActive(true);
        WinPositionsBG[index].gameObject.SetActive(true);
        winImages[index].sprite = WinImg[rank - 1];
        if (board.Status == GameStatus.Complete)
        {
            yield return new WaitForSeconds(2f);
            GameOverPanelGM.SetActive(true);
            reportscore();
            AdsManager.instance.SkipVideoORInterstitial();
        }
    }

    /// <summary>
    /// Posts the fixed value 100 to a leaderboard through Unity's Social API, only for an
    /// authenticated local user; the callback just logs the outcome.
    /// </summary>
    void reportscore()
    {
        if (Social.localUser.authenticated)
        {



            Social.ReportScore(100, "LEADERBOARD_ID_PLACEHOLDER", (bool success) =>
            {

                if (success)
                    Debug.Log("Update Score Success");
                else
                    Debug.Log("Update Score Fail");

            });
        }
    }

    /// <summary>
    /// Input handler for a pawn tap, splitting the string by position. Characters 0-3 name the seat
    /// and must be a key of strPosLookup, such as Pos2. Character 4 is skipped, and characters 5-9
    /// are the pawn id, such as Pawn3. A tap on another seat's pawn is ignored, and a string
    /// shorter than 10 characters makes Substring throw.
    /// </summary>
    public void Move(string input)
    {
        // Runs before the turn check, so even an ignored tap sets the movable pawns' animations
        // back to Idle.
        StartCoroutine(CircleAnim("Idle", "Idle"));

        string turnPosStr = input.Substring(0, 4);

        string pawnid = input.Substring(5, 5);


        if (this.board.CurrentTurnPlayer().Position != strPosLookup[turnPosStr])
        {
            return;
        }

        MovePawn(pawnid);
    }

    /// <summary>
    /// Asks the board to apply the move and animates the result. A Stay result changes nothing on
    /// screen and leaves the pawn buttons as they are.
    /// </summary>
    public void MovePawn(string pawnId)
    {
        var res = board.Move(pawnId);

        if (res.Status != MoveStatus.Stay)
        {
            StartCoroutine(Move(res));
        }
    }

    /// <summary>
    /// Finishes a roll. It plays the dice animation with the rolled value and waits 1.5 s, then
    /// clears isAnimating and passes the turn through Highlight if the board has already moved on.
    /// Then it either moves the only movable pawn itself or marks the candidates and enables their
    /// buttons.
    /// </summary>
    IEnumerator DiceAnim(Player player, Image go)
    {
        Animator anim = go.transform.GetComponent<Animator>();

        anim.SetInteger("Roll", DiceThrow);

        anim.Play("DiceAnim", 0);


        yield return new WaitForSeconds(1.5f);
        List<Pawn> pawns = board.PawnsWithValidMoves();
        isAnimating = false;


        if (player != board.CurrentTurnPlayer())
        {
            Highlight();
        }
        if(DiceThrow == 6)
        {
            sixroll.Play();
        }
        // With exactly one option no tap is needed. With zero options the else branch runs, and
        // CircleAnim finds nothing to animate.
        if (pawns.Count == 1)
        {
            MovePawn(pawns[0].Id);
        }
        else
        {
            yield return new WaitForSeconds(.1f);
            StartCoroutine(CircleAnim("PawnScale", "MovablePawnCircle"));
        }
        // Enables input again, but only for movable pawns; Move disables the Button and raycast
        // target of every pawn.
        foreach (var pawn in board.PawnsWithValidMoves())
        {
            int pawnGOIndex = GetPawnGOIndex(pawn);
            Pawns[pawnGOIndex].GetComponent<Button>().interactable = true;
            Pawns[pawnGOIndex].GetComponent<Image>().raycastTarget = true;
        }
    }

    /// <summary>
    /// Shows the circle of each movable pawn and plays the given states on its circle and scale
    /// animators. It is called with Idle, Idle to reset them and with PawnScale, MovablePawnCircle
    /// to mark the choices. Only pawns the board reports as movable are touched, and circles are
    /// never hidden here. Yielding 0 ends the coroutine after one frame.
    /// </summary>
    IEnumerator CircleAnim(string animationstate, string movability)
    {
        foreach (var pawn in board.PawnsWithValidMoves())
        {
            int pawnGOIndex = GetPawnGOIndex(pawn);

            Circle[pawnGOIndex].SetActive(true);
            Circle[pawnGOIndex].GetComponent<Animator>().Play(movability, 0);
            PawnScaleAnim[pawnGOIndex].GetComponent<Animator>().Play(animationstate, 0);

        }
        yield return 0;
    }

    /// <summary>
    /// Rolls for the current player unless a roll is still animating. Only results 1 to 6 play the
    /// sound and start DiceAnim on that seat's dice image; any other value clears isAnimating so a
    /// new roll can be requested.
    /// </summary>
    public void RollDice()
    {
        if (!isAnimating)
        {
            isAnimating = true;
            var player = board.CurrentTurnPlayer();
            DiceThrow = board.DiceRoll();

            if (DiceThrow > 0 && DiceThrow < 7)
            {
                DiceSound.Play();
                string turnPlayerId = player.Id;
                turnPlayerId = turnPlayerId.Replace("player-", string.Empty);

                StartCoroutine(DiceAnim(player, DiceImg[int.Parse(turnPlayerId)]));
            }
            else
            {
                isAnimating = false;
            }

        }
    }

}
