// A stand-in for the Super Tilemap Editor package (CreativeSpore.SuperTilemapEditor), written from
// the game's calls in src/ so the scripts build and run without Unity. It is not the package's
// code: only the members the game uses are here, and nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CreativeSpore.SuperTilemapEditor
{
    /// <summary>
    /// A grid of packed tile data (see TileData) kept by cell. Cells never set read as
    /// uint.MaxValue, the empty cell.
    /// </summary>
    public class Tilemap : MonoBehaviour
    {
        private Dictionary<(int, int), uint> tiles = new Dictionary<(int, int), uint>();

        private bool hasCells = false;
        private int minX;
        private int minY;
        private int maxX;
        private int maxY;

        /// <summary>
        /// The smallest x of the cells set since the last ClearMap; 0 when none is set.
        /// </summary>
        public int MinGridX
        {
            get { return hasCells ? minX : 0; }
        }

        /// <summary>
        /// The smallest y of the cells set since the last ClearMap; 0 when none is set.
        /// </summary>
        public int MinGridY
        {
            get { return hasCells ? minY : 0; }
        }

        /// <summary>
        /// Columns from MinGridX to the largest x set, both included; 0 when none is set.
        /// </summary>
        public int GridWidth
        {
            get { return hasCells ? maxX - minX + 1 : 0; }
        }

        /// <summary>
        /// Rows from MinGridY to the largest y set, both included; 0 when none is set.
        /// </summary>
        public int GridHeight
        {
            get { return hasCells ? maxY - minY + 1 : 0; }
        }

        /// <summary>
        /// The data stored at (x, y), or uint.MaxValue (the empty cell) where nothing was set.
        /// </summary>
        public uint GetTileData(int x, int y)
        {
            uint data;
            if (tiles.TryGetValue((x, y), out data))
            {
                return data;
            }
            return uint.MaxValue;
        }

        /// <summary>
        /// Stores data at (x, y) and widens the bounds to hold the cell, whatever the data (even
        /// uint.MaxValue).
        /// </summary>
        public void SetTileData(int x, int y, uint data)
        {
            tiles[(x, y)] = data;

            if (!hasCells)
            {
                minX = maxX = x;
                minY = maxY = y;
                hasCells = true;
            }
            else
            {
                minX = Math.Min(minX, x);
                minY = Math.Min(minY, y);
                maxX = Math.Max(maxX, x);
                maxY = Math.Max(maxY, y);
            }
        }

        /// <summary>
        /// Empties every cell and resets the bounds to 0.
        /// </summary>
        public void ClearMap()
        {
            tiles.Clear();
            hasCells = false;
            minX = minY = maxX = maxY = 0;
        }

        /// <summary>
        /// The package rebuilds the map's mesh here; the stand-in draws nothing.
        /// </summary>
        public void UpdateMesh()
        {
        }
    }

    /// <summary>
    /// One cell's tile id and brush id, packed into a uint by BuildData and unpacked by the
    /// TileData(uint) constructor.
    ///
    /// Packing: tileId sits in the low 16 bits, with -1 (no tile) stored as 0xFFFF, and brushId
    /// in the high 16 bits. When tileId is -1 the brush bits are stored inverted, so that the
    /// empty cell uint.MaxValue reads as tileId -1 with brushId 0, and BuildData of that pair
    /// gives uint.MaxValue back. Every pair with tileId in -1..65534 and brushId in 0..65535
    /// round-trips, and every uint reads as exactly one such pair.
    /// </summary>
    public struct TileData
    {
        private const uint TileIdMask = 0xFFFF;
        private const int BrushIdShift = 16;
        private const uint NoTile = 0xFFFF;

        public int tileId;
        public int brushId;

        public TileData(uint data)
        {
            uint tileBits = data & TileIdMask;
            uint brushBits = data >> BrushIdShift;

            if (tileBits == NoTile)
            {
                tileId = -1;
                brushId = (int)(~brushBits & 0xFFFF);
            }
            else
            {
                tileId = (int)tileBits;
                brushId = (int)brushBits;
            }
        }

        /// <summary>
        /// Packs tileId and brushId into one uint, the inverse of TileData(uint).
        /// </summary>
        public uint BuildData()
        {
            uint tileBits = (uint)tileId & TileIdMask;
            uint brushBits = (uint)brushId & 0xFFFF;

            if (tileBits == NoTile)
            {
                brushBits = ~brushBits & 0xFFFF;
            }

            return (brushBits << BrushIdShift) | tileBits;
        }
    }
}
