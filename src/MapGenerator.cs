/*
 * Builds 2D tile layouts on a grid of (2·mapSizeX+1) by (2·mapSizeY+1) cells, where cells with odd
 * x and y are rooms and the rest are wall slots. GenerateLabyrinth carves a maze from the start
 * room by depth-first search with a backtracking stack, then records dead ends by walking the maze
 * as a tree, then opens random extra gaps. Both generators expand cells into a tile-sized int map
 * and paint it, plus a solid border, onto the Tilemap.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using CreativeSpore.SuperTilemapEditor;
using System.Collections.Generic;

public class MapGenerator : MonoBehaviour
{
    public Tilemap tilemap;
    public int rectOffset = 5;

    /// <summary>
    /// Start room in room coordinates; it maps to cell startX·2+1, so 3 gives index 7. It must be
    /// below mapSizeX and mapSizeY.
    /// </summary>
    public int startX = 3;
    public int startY = 3;
    public int mapSizeX;
    public int mapSizeY;
    public int wallXSize;
    public int wallYSize;
    public int noneXSize;
    public int noneYSize;

    public int WallBrushId = 2;

    const int None = 0;
    const int Wall = 1;

    public float pitProbabilityX = 0.25f;
    public float pitProbabilityY = 0.25f;

    Cell currentCell;
    Cell[,] cells;

    List<Cell> endCells = new List<Cell>();
    Stack<Cell> avalibleCells = new Stack<Cell>();

    // Use this for initialization
    void Start() {
    }

    public void GenerateDungeon()
    {
        // A DTileMap tile equal to Wall becomes floor and any other tile becomes wall, so the two
        // encodings are inverted. Every cell is written into the map.
        var tMap = new DTileMap(mapSizeX * 2 + 1, mapSizeY * 2 + 1);

        // Width is mapSizeX room columns plus mapSizeX+1 wall columns. With mapSizeX 2, noneXSize
        // 3 and wallXSize 1 this gives 2·3+2·1+1 = 9 tiles.
        int[,] map = new int[mapSizeX * noneXSize + mapSizeX * wallXSize + wallXSize, mapSizeY * noneYSize + mapSizeY * wallYSize + wallYSize];

        for (int y = 0; y < mapSizeY * 2 + 1; y++)
        {
            for (int x = 0; x < mapSizeX * 2 + 1; x++)
            {
                if (tMap.GetTileAt(x, y) == Wall)
                {
                    var cell = new Cell() { X = x, Y = y, Type = None };
                    Fill(map, cell);
                }
                else
                {
                    var cell = new Cell() { X = x, Y = y, Type = Wall };
                    Fill(map, cell);
                }
            }
        }

        PaintMap(map, rectOffset);

        tilemap.UpdateMesh();
    }

    public void GenerateLabyrinth()
    {
        endCells.Clear();

        cells = new Cell[mapSizeX * 2 + 1, mapSizeY * 2 + 1];

        for (int y = 0; y < mapSizeY * 2 + 1; y++)
        {
            for (int x = 0; x < mapSizeX * 2 + 1; x++)
            {
                cells[x, y] = new Cell(x, y, cells);
            }
        }

        currentCell = cells[startX * 2 + 1, startY * 2 + 1];

        // Each pass marks the current cell open. If it has neighbours to visit, it pushes the
        // cell, removes the wall toward a random neighbour and moves there; otherwise it backs up
        // to the last pushed cell. The loop ends when no room cell is unused.
        while (true)
        {
            Cell[] neighbours = currentCell.GetCells();
            currentCell.Used = true;
            currentCell.Type = None;

            if (neighbours != null)
            {
                avalibleCells.Push(currentCell);

                var target = neighbours[Random.Range(0, neighbours.Length)];
                RemoveWall(currentCell, target);
                currentCell = target;
            }
            else
            {
                if (avalibleCells.Count > 0)
                {
                    currentCell = avalibleCells.Pop();
                }
            }


            if (UnusedCell() == 0)
                break;
        }

        // The tree is built before gaps are opened, so parent links and dead ends describe the
        // pure maze.
        BuildTree();

        // Skips the outer border. An interior cell with walls on its left and right opens with
        // pitProbabilityX; otherwise, one with walls above and below opens with pitProbabilityY.
        for (int x = 1; x < mapSizeX * 2; x++)
        {
            for (int y = 1; y < mapSizeY * 2; y++)
            {
                Cell c = cells[x, y];

                if (c.Left.Type == Wall && c.Right.Type == Wall &&
                    Random.value < pitProbabilityX)
                {
                    c.Type = None;
                }
                else if (c.Up.Type == Wall && c.Down.Type == Wall &&
                        Random.value < pitProbabilityY)
                {
                    c.Type = None;
                }
            }
        }

        // A new int array is all zero, which equals None, so only wall cells need filling.
        int[,] map = new int[mapSizeX * noneXSize + mapSizeX * wallXSize + wallXSize, mapSizeY * noneYSize + mapSizeY * wallYSize + wallYSize];

        for (int x = 0; x < mapSizeX * 2 + 1; x++)
        {
            for (int y = 0; y < mapSizeY * 2 + 1; y++)
            {
                if (cells[x, y].Type == Wall)
                {
                    Fill(map, cells[x, y]);
                }
            }
        }

        PaintMap(map, rectOffset);

        tilemap.UpdateMesh();
    }

    void BuildTree()
    {
        Cell root = cells[startX * 2 + 1, startY * 2 + 1];

        Recurse(root, null);
    }

    /// <summary>
    /// Depth-first walk that skips the cell it came from and sets parent links. A cell whose only
    /// sub-cell is the one it came from is a dead end; the root, arriving with last null, never
    /// counts.
    /// </summary>
    void Recurse(Cell cur, Cell last)
    {
        var subCells = cur.GetSubCells();

        foreach (var subCell in subCells)
        {
            if (subCell != last)
            {
                subCell.parent = cur;
                Recurse(subCell, cur);
            }
        }

        if (subCells.Length == 1 && subCells[0] == last)
        {
            cur.CalculateLength();
            endCells.Add(cur);
         }
    }

    public Cell[,] GetMap()
    {
        return cells;
    }

    public Cell[] GetEndCells()
    {
        return endCells.ToArray();
    }
    /// <summary>
    /// Counts only room cells (odd x and y) that aren't yet visited.
    /// </summary>
    public int UnusedCell()
    {
        int count = 0;

        for (int x = 1; x < mapSizeX * 2 + 1; x += 2)
        {
            for (int y = 1; y < mapSizeY * 2 + 1; y += 2)
            {
                if (cells[x, y].Used == false)
                    count++;
            }
        }

        return count;
    }

    public void RemoveWall(Cell first, Cell second)
    {
        // The wall between two rooms sits at their midpoint: (3,3) and (5,3) give (4,3).
        Cell wall = cells[(first.X + second.X) / 2, (first.Y + second.Y) / 2];
        wall.Type = None;
    }

    public void PaintMap(int[,] map, int offset)
    {
        tilemap.ClearMap();

        var data = new TileData()
        {
            brushId = WallBrushId
        };

        for (int x = 0; x < map.GetLength(0); x++)
        {
            for (int y = 0; y < map.GetLength(1); y++)
            {
                if (map[x, y] == Wall)
                {
                    tilemap.SetTileData(x, y, data.BuildData());
                }
            }
        }


        // Paints a band offset tiles wide around the map with the same brush, using negative
        // coordinates. Offset 5 on a 9-wide map covers x from -5 to 13.
        for (int x = -offset; x < map.GetLength(0) + offset; x++)
        {
            for (int y = -offset; y < map.GetLength(1) + offset; y++)
            {
                if(x < 0 || y < 0 || x >  map.GetLength(0) - 1|| y > map.GetLength(1) - 1)
                {
                    tilemap.SetTileData(x, y, data.BuildData());
                }
            }
        }
    }

    public void Fill(int[,] array, Cell cell)
    {
        int sizeX = cell.X % 2 == 1 ? noneXSize : wallXSize;
        int sizeY = cell.Y % 2 == 1 ? noneYSize : wallYSize;

        var pos = ConvertToTilemapPosition(cell);

        for (int x = 0; x < sizeX; x++)
        {
            for (int y = 0; y < sizeY; y++)
            {
                array[(int)pos.x + x, (int)pos.y + y] = cell.Type;
            }
        }
    }

    public Vector2 ConvertToTilemapPosition(Cell cell)
    {
        // Each room-plus-wall pair adds wallXSize+noneXSize, and an odd index adds one more wall.
        // With sizes 1 and 3, X=3 gives 1 + 1·4 = 5, where the second room column starts.
        int x = cell.X % 2 * wallXSize + wallXSize * (cell.X / 2) + noneXSize * (cell.X / 2);

        int y = cell.Y % 2 * wallYSize + wallYSize * (cell.Y / 2) + noneYSize * (cell.Y / 2);

        return new Vector2(x, y);
    }
}
