/*
 * A ScriptableObject asset describing an x by y tile pattern, with before and after grids, spacing
 * radii and a mask group. BuildGrid sizes all four arrays to x*y.
 */
using UnityEngine;
using CreativeSpore.SuperTilemapEditor;


public class Pattern : ScriptableObject {

    public string maskID;
    public Tileset Tileset;
    public float radius;
    public int x = 3;
    public int y = 3;
    public float reservedRadius = 3.0f;
    public uint[] tileIdsBefore;
    public uint[] tileIdsAfter;
    public int[] tileIdxMap;
    public int[] symbolIdxMap;

    public void BuildGrid()
    {
        // Resizing discards the old grids. Before and after cells start at uint.MaxValue,
        // tileIdxMap maps each index to itself, and symbolIdxMap stays zero.
        tileIdsBefore = new uint[x*y];
        tileIdsAfter = new uint[x*y];
        tileIdxMap = new int[x*y];
        symbolIdxMap = new int[x*y];
        for (int i = 0; i < x*y; i++)
        {
            tileIdsBefore[i] = uint.MaxValue;
            tileIdsAfter[i] = uint.MaxValue;
            tileIdxMap[i] = i;
        }
    }
}
