using System;
using System.Collections.Generic;
using System.Linq;
using LightJson;

namespace Stimuli.Pipes
{
    /// <summary>
    /// A board of the pipes game: numValues columns by numColors rows, cell index
    /// color * numValues + value. One path of pipes leads from the left edge to the right edge
    /// (CellCorrect marks its cells); every other cell holds a random piece. CorrectGrid is each
    /// cell's piece in place, CellState how it is turned, CurrentGrid the piece as shown.
    /// </summary>
    public class PipeGrid
    {
        private enum Side { Left, Right, Top, Bottom }

        private readonly int numValues;
        private readonly int numColors;

        public bool[] CellCorrect { get; }
        public PipeState[] CellState { get; }
        public PipeType[] CorrectGrid { get; }
        public PipeType[] CurrentGrid { get; }

        /// <summary>
        /// The row whose left edge the water enters.
        /// </summary>
        public int StartRow { get; private set; }

        public int CorrectPathLength => CellCorrect.Count(x => x);

        public JsonArray CorrectGridJson => new JsonArray(CorrectGrid.Select(x => (JsonValue)x.ToString()));

        public JsonArray CellCorrectJson => new JsonArray(CellCorrect.Select(x => (JsonValue)x));

        /// <summary>
        /// A random board: a path that crosses each column once, moving up or down a row (or not)
        /// within a column to the row it leaves by.
        /// </summary>
        public PipeGrid(int numValues, int numColors)
            : this(numValues, numColors, new Random(UnityEngine.Random.Range(0, int.MaxValue)))
        {
        }

        public PipeGrid(int numValues, int numColors, Random random)
        {
            this.numValues = numValues;
            this.numColors = numColors;
            int count = numValues * numColors;
            CellCorrect = new bool[count];
            CellState = new PipeState[count];
            CorrectGrid = new PipeType[count];
            CurrentGrid = new PipeType[count];

            for (int i = 0; i < count; i++)
            {
                CorrectGrid[i] = (PipeType)random.Next(0, Enum.GetValues(typeof(PipeType)).Length);
            }

            StartRow = random.Next(0, numColors);
            int row = StartRow;
            for (int value = 0; value < numValues; value++)
            {
                int exitRow = Math.Max(0, Math.Min(numColors - 1, row + random.Next(-1, 2)));
                if (exitRow == row)
                {
                    SetPath(value, row, PipeType.LR);
                    continue;
                }

                int step = exitRow > row ? 1 : -1;
                // Rows count down from the top: going down leaves by the bottom.
                SetPath(value, row, step > 0 ? PipeType.LB : PipeType.LT);
                for (int r = row + step; r != exitRow; r += step)
                {
                    SetPath(value, r, PipeType.TB);
                }
                SetPath(value, exitRow, step > 0 ? PipeType.RT : PipeType.RB);
                row = exitRow;
            }

            Array.Copy(CorrectGrid, CurrentGrid, count);
        }

        /// <summary>
        /// A stored board: three texts of one token a cell (in index order), the path cells (1 or
        /// 0), each cell's piece in place (a PipeType name or number) and its starting state (a
        /// PipeState name or number).
        /// </summary>
        public PipeGrid(int numValues, int numColors, string cellCorrect, string correct, string current)
        {
            this.numValues = numValues;
            this.numColors = numColors;
            CellCorrect = Tokens(cellCorrect).Select(x => x == "1" || x.Equals("true", StringComparison.OrdinalIgnoreCase)).ToArray();
            CorrectGrid = Tokens(correct).Select(x => (PipeType)Enum.Parse(typeof(PipeType), x, true)).ToArray();
            CellState = Tokens(current).Select(x => (PipeState)Enum.Parse(typeof(PipeState), x, true)).ToArray();
            int count = numValues * numColors;
            if (CellCorrect.Length != count || CorrectGrid.Length != count || CellState.Length != count)
            {
                throw new FormatException($"A stored pipes board needs {count} cells in each of its three texts.");
            }

            CurrentGrid = Enumerable.Range(0, count).Select(i => RotatePipe(CorrectGrid[i], CellState[i])).ToArray();
            StartRow = Enumerable.Range(0, numColors).FirstOrDefault(row => CellCorrect[Index(0, row)] && Opens(CorrectGrid[Index(0, row)], Side.Left));
        }

        /// <summary>
        /// (value, color) of a cell index.
        /// </summary>
        public (int, int) SeparateIndex(int index) => (index % numValues, index / numValues);

        private int Index(int value, int color) => color * numValues + value;

        /// <summary>
        /// The piece a cell shows when its piece in place is turned as the state says.
        /// </summary>
        public static PipeType RotatePipe(PipeType pipe, PipeState state)
        {
            int turns = state switch
            {
                PipeState.Rotated90 => 1,
                PipeState.Rotated180 => 2,
                PipeState.Rotated270 => 3,
                _ => 0
            };

            (Side a, Side b) = Sides(pipe);
            for (int i = 0; i < turns; i++)
            {
                a = Clockwise(a);
                b = Clockwise(b);
            }
            return FromSides(a, b);
        }

        /// <summary>
        /// Whether the water runs from the left edge of the start row through revealed pieces to
        /// the right edge; the cells it runs through are the path.
        /// </summary>
        public bool IsGridComplete(out List<int> highPathIndices)
        {
            highPathIndices = new List<int>();
            var visited = new HashSet<int>();
            int value = 0, color = StartRow;
            Side entry = Side.Left;
            while (value >= 0 && value < numValues && color >= 0 && color < numColors)
            {
                int index = Index(value, color);
                if (CellState[index] == PipeState.Unrevealed || !visited.Add(index) || !Opens(CurrentGrid[index], entry))
                {
                    highPathIndices = null;
                    return false;
                }

                highPathIndices.Add(index);
                (Side a, Side b) = Sides(CurrentGrid[index]);
                Side exit = a == entry ? b : a;
                if (exit == Side.Right && value == numValues - 1)
                {
                    return true;
                }

                switch (exit)
                {
                    case Side.Left: value--; entry = Side.Right; break;
                    case Side.Right: value++; entry = Side.Left; break;
                    case Side.Top: color--; entry = Side.Bottom; break;
                    case Side.Bottom: color++; entry = Side.Top; break;
                }
            }

            highPathIndices = null;
            return false;
        }

        private void SetPath(int value, int color, PipeType pipe)
        {
            CellCorrect[Index(value, color)] = true;
            CorrectGrid[Index(value, color)] = pipe;
        }

        private static IEnumerable<string> Tokens(string text) =>
            (text ?? "").Split(new[] { ',', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

        private static bool Opens(PipeType pipe, Side side)
        {
            (Side a, Side b) = Sides(pipe);
            return a == side || b == side;
        }

        private static Side Clockwise(Side side) => side switch
        {
            Side.Left => Side.Top,
            Side.Top => Side.Right,
            Side.Right => Side.Bottom,
            _ => Side.Left
        };

        private static (Side, Side) Sides(PipeType pipe) => pipe switch
        {
            PipeType.LR => (Side.Left, Side.Right),
            PipeType.LT => (Side.Left, Side.Top),
            PipeType.LB => (Side.Left, Side.Bottom),
            PipeType.RT => (Side.Right, Side.Top),
            PipeType.RB => (Side.Right, Side.Bottom),
            _ => (Side.Top, Side.Bottom)
        };

        private static PipeType FromSides(Side a, Side b)
        {
            bool Has(Side s) => a == s || b == s;
            if (Has(Side.Left) && Has(Side.Right)) return PipeType.LR;
            if (Has(Side.Top) && Has(Side.Bottom)) return PipeType.TB;
            if (Has(Side.Left)) return Has(Side.Top) ? PipeType.LT : PipeType.LB;
            return Has(Side.Top) ? PipeType.RT : PipeType.RB;
        }
    }
}
