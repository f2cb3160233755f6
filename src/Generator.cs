/*
 * Rewrites a tilemap by pattern matching. Do clears the masks, runs each PatternInfo in order over
 * the whole grid, and rebuilds the mesh. Each cell must pass a bottom-left anchor check, spacing
 * checks and CheckPattern before a roll against propability lets ChangePattern write the after
 * grid. resumeId works as a wildcard tile id in both grids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CreativeSpore.SuperTilemapEditor;
using UnityEngine;
using Random = UnityEngine.Random;

public class Generator : MonoBehaviour {

    public Tilemap tilemap;
    public uint[] backup;
    public List<Vector2> reservedPoints;
    public PatternInfo[] patterns; 

    /// <summary>
    /// Maps a maskID to the centres placed under it, so patterns sharing a maskID keep apart from
    /// each other's placements.
    /// </summary>
    private readonly Hashtable maskedPoints = new Hashtable();
    public int resumeId = -1;

	void Start () {
	}
    
    // For main feature
    public void Do()
    {
        maskedPoints.Clear();
        foreach (PatternInfo patternInfo in patterns)
        {
            FindPatternWithDelayChange(patternInfo, tilemap);
        }
        tilemap.UpdateMesh();
    }

    public void FindPatternWithDelayChange(PatternInfo patternInfo, Tilemap map)
    {
        List<Vector2> masked;
        if (!string.IsNullOrEmpty(patternInfo.pattern.maskID))
        {
            if (maskedPoints.ContainsKey(patternInfo.pattern.maskID))
            {
                masked = (List<Vector2>) maskedPoints[patternInfo.pattern.maskID];
            }
            else
            {
                masked = new List<Vector2>();
                maskedPoints.Add(patternInfo.pattern.maskID, masked);
            }
        }
        else
        {
            // Without a maskID each call starts with an empty list, so spacing applies only among
            // this pattern's own placements.
            masked = new List<Vector2>();
        }

        Pattern pattern = patternInfo.pattern;
        float propability = patternInfo.propability;

        // Index x*(y-1) is the bottom-left cell because the grids store the top row first; for a
        // 3x3 pattern it is index 6.
        TileData anchor = new TileData(pattern.tileIdsBefore[pattern.x * (pattern.y - 1)]);

        // Every grid cell is scanned. For example, MinGridY = -2 and GridHeight = 10 gives i from
        // -2 to 7.
        for (int i = map.MinGridY; i < map.MinGridY + map.GridHeight; i++)
        {
            for (int j = map.MinGridX; j < map.MinGridX + map.GridWidth; j++)
            {
                var point = new TileData(map.GetTileData(j, i));

                // Skips the cell unless the anchor is the wildcard or the cell matches it by the
                // same rule CheckPattern applies to every cell.
                if (anchor.tileId != resumeId && (point.brushId == 0 || anchor.brushId == 0 || (point.tileId != anchor.tileId && point.brushId != anchor.brushId)) && (point.brushId != 0 || anchor.brushId != 0 || point.tileId != anchor.tileId))
                {
                    continue;
                }
                // The cell corner must lie at least reservedRadius from every reserved point and
                // at least radius from every earlier centre in masked.
                if (!CheckDistance(new Vector2(j, i), pattern.reservedRadius, reservedPoints.ToArray()) || !CheckDistance(new Vector2(j, i), pattern.radius, masked.ToArray()))
                {
                    continue;
                }
                if (CheckPattern(j, i, map, pattern))
                {
                    if (Random.value < propability)
                    {
                        // Tiles change at once, so later cells in this scan, and later patterns,
                        // match against the rewritten map.
                        ChangePattern(j, i, map, pattern);
                        // Records the pattern centre; a 3x3 pattern placed at (4, 2) adds (5.5,
                        // 3.5).
                        masked.Add(new Vector2(j + pattern.x / 2.0f, i + pattern.y / 2.0f));
                    }
                }
            }
        }
    }

    public bool CheckDistance(Vector2 current, float distance, Vector2[] positions)
    {
        // The comparison is strict, so a point exactly distance away passes; an empty array always
        // passes and distance 0 never rejects.
        foreach (Vector2 v in positions)
        {
            if (Vector2.Distance(current, v) < distance)
            {
                return false;
            }
        }
        return true;
    }

    [Serializable]
    public class PatternInfo
    {
        public Pattern pattern;
        [Range(0.0f, 1.0f)]
        public float propability = 0.15f;
    }

    /// <summary>
    /// Matches the whole "before" grid with its bottom-left at (x, y); the match fails if any cell
    /// runs past the grid's right or top edge.
    /// </summary>
    private bool CheckPattern(int x, int y, Tilemap map, Pattern pattern)
    {
        for (int i = 0; i < pattern.y; i++)
        {
            for (int j = 0; j < pattern.x; j++)
            {
                if (x + j >= map.MinGridX + map.GridWidth || y + i >= map.MinGridY + map.GridHeight)
                {
                    return false;
                }
                var point = new TileData(map.GetTileData(x + j, y + i));
                // Row i counts up from the bottom but the array stores the top row first, so in a
                // 3x3 pattern i = 0, j = 1 reads index 7.
                var symbol = new TileData(pattern.tileIdsBefore[pattern.x * (pattern.y - i - 1) + j]);
                if (symbol.tileId == resumeId)
                {
                    continue;
                }
                // Two brushed tiles match on an equal tile id or an equal brush, while a brushed
                // and an unbrushed tile never match.
                if (point.brushId != 0 && symbol.brushId != 0 && (point.tileId == symbol.tileId || point.brushId == symbol.brushId))
                {
                    continue;
                }
                if (point.brushId == 0 && symbol.brushId == 0 && point.tileId == symbol.tileId)
                {
                    continue;
                }
                return false;
            }
        }
        return true;
    }

    private void ChangePattern(int x, int y, Tilemap map, Pattern pattern)
    {
        for (int i = 0; i < pattern.y; i++)
        {
            for (int j = 0; j < pattern.x; j++)
            {
                if(new TileData(pattern.tileIdsAfter[pattern.x * (pattern.y - i - 1) + j]).tileId == resumeId) {
                    continue;
                }
                // There is no bounds check here, because CheckPattern has already confirmed that
                // the whole grid fits.
                map.SetTileData(x + j, y + i, pattern.tileIdsAfter[pattern.x * (pattern.y - i - 1) + j]);
            }
        }
    }
}
