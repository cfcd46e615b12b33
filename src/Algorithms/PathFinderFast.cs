using System.Collections.Generic;

namespace Algorithms
{
    /// <summary>
    /// A* search for a platformer character over the level grid that World builds: grid[x, y] with
    /// x to the right and y upward, 1 = open and 0 = solid. The grid is read live, so the changes
    /// World writes into it (terrain updates, characters stamped as blocked) count on the next search.
    ///
    /// A search node is a cell plus a jump state (Location.xy = cell index, Location.z = state):
    ///   0                on the ground (a solid cell right under the character);
    ///   1 .. jumpHeight  in the air after a jump, counting the moves made since leaving the ground;
    ///   jumpHeight + 1   falling, free to drift one cell sideways;
    ///   jumpHeight + 2   falling, has just drifted sideways and must drop a cell next.
    /// So a character walks along the ground, jumps up to its jump height (sideways moves in a jump
    /// use up the same count), drifts at most one cell sideways per cell it falls, and lands.
    /// A node is the character's bottom-left cell; its whole width x height box must be open.
    /// Each state can do all that any larger one can, which lets the search skip dominated ones.
    /// The estimate is weighted, so paths are good rather than always the shortest.
    /// </summary>
    public class PathFinderFast
    {
        private readonly HeuristicFormula formula = HeuristicFormula.Manhattan;
        // Weight on the distance estimate: greater than 1 trades the shortest path for far fewer
        // searched nodes, which the grid's many small cells need.
        private const int HeuristicWeight = 3;

        private static readonly int[] StepX = { 1, -1, 0, 0 };
        private static readonly int[] StepY = { 0, 0, 1, -1 };

        private readonly byte[,] grid;
        private readonly int gridWidth;
        private readonly int gridHeight;

        private readonly PriorityQueue<Location, (int, int)> open = new PriorityQueue<Location, (int, int)>();
        private readonly Dictionary<long, int> costSoFar = new Dictionary<long, int>();
        private readonly Dictionary<long, long> cameFrom = new Dictionary<long, long>();
        private readonly Dictionary<int, int> closedJump = new Dictionary<int, int>();
        private int closedCount;

        /// <summary>
        /// Most nodes one search may close before it gives up and returns null.
        /// </summary>
        public int SearchLimit { get; set; } = 2000;

        public PathFinderFast(byte[,] grid)
        {
            this.grid = grid;
            gridWidth = grid.GetLength(0);
            gridHeight = grid.GetLength(1);
        }

        /// <summary>
        /// True for a solid cell. Cells outside the grid are not solid (World treats them as open).
        /// </summary>
        public bool IsSolid(int x, int y)
        {
            return InGrid(x, y) && grid[x, y] == 0;
        }

        /// <summary>
        /// True for an open cell of the grid with a solid cell right below it.
        /// </summary>
        public bool IsGround(int x, int y)
        {
            return InGrid(x, y) && grid[x, y] != 0 && IsSolid(x, y - 1);
        }

        /// <summary>
        /// Finds a way for a character of characterWidth x characterHeight cells from start to end.
        /// Returns the path from end back to start (both included; cells along a straight run are
        /// left out, only the corners are kept), or null when there is none within SearchLimit.
        /// </summary>
        public List<Vector2i> FindPath(Vector2i start, Vector2i end, int characterWidth, int characterHeight, short maxCharacterJumpHeight)
        {
            int w = characterWidth < 1 ? 1 : characterWidth;
            int h = characterHeight < 1 ? 1 : characterHeight;
            int jumpHeight = maxCharacterJumpHeight < 0 ? 0 : maxCharacterJumpHeight;
            int falling = jumpHeight + 1;
            int fallingSideways = jumpHeight + 2;
            int states = jumpHeight + 3;

            // The start is where the character already is, so only the end has to fit it.
            if (!InGrid(start.x, start.y) || !BoxClear(end.x, end.y, w, h))
            {
                return null;
            }

            open.Clear();
            costSoFar.Clear();
            cameFrom.Clear();
            closedJump.Clear();
            closedCount = 0;

            Location first = new Location(CellIndex(start.x, start.y), OnGround(start.x, start.y, w) ? 0 : falling);
            long firstKey = Key(first, states);
            int endCell = CellIndex(end.x, end.y);
            costSoFar[firstKey] = 0;
            cameFrom[firstKey] = -1;
            int firstH = Heuristic(start.x, start.y, end.x, end.y);
            open.Enqueue(first, (firstH, firstH));

            while (open.TryDequeue(out Location node, out _))
            {
                if (Dominated(node.xy, node.z))
                {
                    continue;
                }
                closedJump[node.xy] = node.z;
                closedCount++;
                long key = Key(node, states);

                if (node.xy == endCell)
                {
                    return BuildPath(key, states);
                }

                if (closedCount > SearchLimit)
                {
                    break;
                }

                int x = node.xy % gridWidth;
                int y = node.xy / gridWidth;
                int jump = node.z;
                int cost = costSoFar[key] + 1;

                for (int d = 0; d < StepX.Length; d++)
                {
                    int nx = x + StepX[d];
                    int ny = y + StepY[d];
                    int nextJump;

                    if (StepY[d] > 0)
                    {
                        // Up: from the ground or while still rising within the jump height.
                        if (jump >= jumpHeight)
                        {
                            continue;
                        }
                        nextJump = jump + 1;
                    }
                    else if (StepY[d] < 0)
                    {
                        // Down: any time in the air (on the ground the cell below is solid anyway).
                        nextJump = falling;
                    }
                    else
                    {
                        // Sideways: walking, drifting while falling (one cell per cell fallen), or
                        // using up one move of the jump while rising.
                        if (jump == fallingSideways)
                        {
                            continue;
                        }
                        if (jump == 0 || jump == falling || jump + 1 > jumpHeight)
                        {
                            nextJump = fallingSideways;
                        }
                        else
                        {
                            nextJump = jump + 1;
                        }
                    }

                    if (!BoxClear(nx, ny, w, h))
                    {
                        continue;
                    }

                    // Landing (or still walking) resets the jump.
                    if (OnGround(nx, ny, w))
                    {
                        nextJump = 0;
                    }

                    Location next = new Location(CellIndex(nx, ny), nextJump);
                    if (Dominated(next.xy, next.z))
                    {
                        continue;
                    }

                    long nextKey = Key(next, states);

                    int known;
                    if (costSoFar.TryGetValue(nextKey, out known) && known <= cost)
                    {
                        continue;
                    }

                    costSoFar[nextKey] = cost;
                    cameFrom[nextKey] = key;
                    int estimate = Heuristic(nx, ny, end.x, end.y);
                    open.Enqueue(next, (cost + estimate, estimate));
                }
            }

            return null;
        }

        private List<Vector2i> BuildPath(long endKey, int states)
        {
            List<Vector2i> cells = new List<Vector2i>();
            for (long key = endKey; key >= 0; key = cameFrom[key])
            {
                int cell = (int)(key / states);
                cells.Add(new Vector2i(cell % gridWidth, cell / gridWidth));
            }

            // Keep the two ends and every cell where the direction changes.
            List<Vector2i> path = new List<Vector2i>();
            for (int i = 0; i < cells.Count; i++)
            {
                if (i == 0 || i == cells.Count - 1)
                {
                    path.Add(cells[i]);
                    continue;
                }

                Vector2i prev = cells[i - 1];
                Vector2i cur = cells[i];
                Vector2i next = cells[i + 1];
                if (cur.x - prev.x != next.x - cur.x || cur.y - prev.y != next.y - cur.y)
                {
                    path.Add(cur);
                }
            }
            return path;
        }

        /// <summary>
        /// At one cell the jump states are ordered from most to least freedom: rising (a lower count
        /// leaves more jump), falling, falling after a sideways drift (a grounded cell only ever has
        /// state 0). Every move open to a later state is open to an earlier one and leads to a state
        /// no worse, so once a cell is closed with some state, reaching it again with that state or a
        /// later one cannot lead anywhere new.
        /// </summary>
        private bool Dominated(int cell, int jump)
        {
            int best;
            return closedJump.TryGetValue(cell, out best) && best <= jump;
        }

        private bool InGrid(int x, int y)
        {
            return x >= 0 && y >= 0 && x < gridWidth && y < gridHeight;
        }

        /// <summary>
        /// The character's box with its bottom-left cell at (x, y) lies inside the grid on open cells.
        /// </summary>
        private bool BoxClear(int x, int y, int w, int h)
        {
            if (x < 0 || y < 0 || x + w > gridWidth || y + h > gridHeight)
            {
                return false;
            }

            for (int i = x; i < x + w; i++)
            {
                for (int j = y; j < y + h; j++)
                {
                    if (grid[i, j] == 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Some cell right under the character's box is solid.
        /// </summary>
        private bool OnGround(int x, int y, int w)
        {
            for (int i = x; i < x + w; i++)
            {
                if (IsSolid(i, y - 1))
                {
                    return true;
                }
            }
            return false;
        }

        private int CellIndex(int x, int y)
        {
            return y * gridWidth + x;
        }

        private static long Key(Location location, int states)
        {
            return (long)location.xy * states + location.z;
        }

        private int Heuristic(int x, int y, int endX, int endY)
        {
            int dx = System.Math.Abs(x - endX);
            int dy = System.Math.Abs(y - endY);
            switch (formula)
            {
                case HeuristicFormula.MaxDXDY:
                    return HeuristicWeight * System.Math.Max(dx, dy);
                default:
                    // Manhattan: every move changes x or y by one and costs one.
                    return HeuristicWeight * (dx + dy);
            }
        }
    }
}
