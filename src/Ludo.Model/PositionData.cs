/*
 * Bundles the board indices and color for one seat (start, exit, home start, home exit and end
 * index), all read-only once built.
 */
namespace Ludo
{
    public class PositionData
    {
        /// <summary>
        /// Values are stored exactly as passed, with no check on their range or order.
        /// </summary>
        public PositionData(int start, int exit, int homeStart, int homeExit, Color color, int endIndex)
        {
            Start = start;
            Exit = exit;
            HomeStart = homeStart;
            HomeExit = homeExit;
            Color = color;
            EndIndex = endIndex;
        }

        public int Start { get; private set; }

        public int Exit { get; private set; }

        public int HomeStart { get; private set; }

        public int HomeExit { get; private set; }

        public Color Color { get; private set; }

        public int EndIndex { get; private set; }
    }
}
