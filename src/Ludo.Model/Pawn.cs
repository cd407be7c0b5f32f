/*
 * Holds one pawn's fixed id, owner and color, plus a cell index and home flag that game code can
 * change.
 */
namespace Ludo
{
    public class Pawn
    {
        public Pawn(string id, Player player, Color color)
        {
            Id = id;
            Player = player;
            Color = color;
            // A new pawn starts at cell -1, which no non-negative cell index matches.
            Cell = -1;
            AtHome = false;
        }

        public string Id { get; private set; }

        public int Cell { get; set; }

        public Player Player { get; private set; }

        public Color Color { get; private set; }

        public bool AtHome { get; set; }
    }
}
