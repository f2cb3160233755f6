/// <summary>
/// One cell of MapGenerator's maze grid. Cells at odd X and odd Y are rooms, the others are the
/// walls between them. A new cell is a wall (Type 1) that the maze walk has not used yet.
/// </summary>
public class Cell
{
    public int X;
    public int Y;
    /// <summary>
    /// 0 for an open cell, 1 for a wall.
    /// </summary>
    public int Type = 1;
    public bool Used = false;
    /// <summary>
    /// The cell one step closer to the root of the maze tree; null for the root.
    /// </summary>
    public Cell parent;
    /// <summary>
    /// Steps from this cell to the root, set by CalculateLength.
    /// </summary>
    public int Length;

    private Cell[,] cells;

    public Cell()
    {
    }

    public Cell(int x, int y, Cell[,] cells)
    {
        X = x;
        Y = y;
        this.cells = cells;
    }

    public Cell Left
    {
        get { return GetCell(X - 1, Y); }
    }

    public Cell Right
    {
        get { return GetCell(X + 1, Y); }
    }

    public Cell Up
    {
        get { return GetCell(X, Y + 1); }
    }

    public Cell Down
    {
        get { return GetCell(X, Y - 1); }
    }

    /// <summary>
    /// The unused cells two steps away (left, right, up, down) inside the grid, or null when there
    /// is none.
    /// </summary>
    public Cell[] GetCells()
    {
        var result = new System.Collections.Generic.List<Cell>();

        AddIfUnused(result, GetCell(X - 2, Y));
        AddIfUnused(result, GetCell(X + 2, Y));
        AddIfUnused(result, GetCell(X, Y + 2));
        AddIfUnused(result, GetCell(X, Y - 2));

        if (result.Count == 0)
        {
            return null;
        }

        return result.ToArray();
    }

    /// <summary>
    /// The cells two steps away inside the grid that are joined to this one through an open wall
    /// (the cell between them has Type 0). Never null.
    /// </summary>
    public Cell[] GetSubCells()
    {
        var result = new System.Collections.Generic.List<Cell>();

        AddIfJoined(result, GetCell(X - 1, Y), GetCell(X - 2, Y));
        AddIfJoined(result, GetCell(X + 1, Y), GetCell(X + 2, Y));
        AddIfJoined(result, GetCell(X, Y + 1), GetCell(X, Y + 2));
        AddIfJoined(result, GetCell(X, Y - 1), GetCell(X, Y - 2));

        return result.ToArray();
    }

    /// <summary>
    /// Counts the steps from this cell to the root through parent and stores them in Length.
    /// </summary>
    public void CalculateLength()
    {
        int length = 0;
        Cell current = parent;

        while (current != null)
        {
            length++;
            current = current.parent;
        }

        Length = length;
    }

    private Cell GetCell(int x, int y)
    {
        if (cells == null)
        {
            return null;
        }

        if (x < 0 || y < 0 || x >= cells.GetLength(0) || y >= cells.GetLength(1))
        {
            return null;
        }

        return cells[x, y];
    }

    private static void AddIfUnused(System.Collections.Generic.List<Cell> list, Cell cell)
    {
        if (cell != null && !cell.Used)
        {
            list.Add(cell);
        }
    }

    private static void AddIfJoined(System.Collections.Generic.List<Cell> list, Cell wall, Cell cell)
    {
        if (wall != null && cell != null && wall.Type == 0)
        {
            list.Add(cell);
        }
    }
}
