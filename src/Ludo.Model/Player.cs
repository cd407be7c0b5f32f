/*
 * Holds a player's fixed id, plus a name, position and player type that stay settable after
 * construction.
 */
using System;

namespace Ludo
{
    public class Player
    {
        public Player(string id, string name, Position position, PlayerType type)
        {
            Id = id;
            Name = name;
            Position = position;
            Type = type;
        }

        public string Id { get; private set; }

        public string Name { get; set; }

        public Position Position { get; set; }

        public PlayerType Type { get; set; }
    }
}
