using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

/// <summary>
/// A random room-and-corridor map. Rectangular rooms are placed inside the bounds, keeping a
/// 1-tile margin and at least one tile between rooms, and each room is joined to the room placed
/// before it by an L-shaped corridor between their centres. A room or corridor tile is 1, any
/// other tile is 0.
/// </summary>
public class DTileMap
{
    const int Empty = 0;
    const int Floor = 1;

    /// <summary>
    /// Room sides run from MinRoomSize up to MaxRoomSize, both shrunk to what the map can hold.
    /// </summary>
    const int MinRoomSize = 3;
    const int MaxRoomSize = 8;

    /// <summary>
    /// One placement try for every this many tiles of the map, plus a few for small maps.
    /// </summary>
    const int TilesPerTry = 8;
    const int ExtraTries = 10;

    int width;
    int height;
    int[,] tiles;
    List<Room> rooms = new List<Room>();

    public DTileMap(int width, int height)
    {
        this.width = Math.Max(width, 0);
        this.height = Math.Max(height, 0);
        tiles = new int[this.width, this.height];

        // Room tiles lie from 1 to size - 2 on each axis.
        int innerWidth = this.width - 2;
        int innerHeight = this.height - 2;

        if (innerWidth < 1 || innerHeight < 1)
        {
            return;
        }

        int minWidth = Math.Min(MinRoomSize, innerWidth);
        int minHeight = Math.Min(MinRoomSize, innerHeight);
        int maxWidth = Math.Max(minWidth, Math.Min(MaxRoomSize, innerWidth / 2));
        int maxHeight = Math.Max(minHeight, Math.Min(MaxRoomSize, innerHeight / 2));

        int tries = this.width * this.height / TilesPerTry + ExtraTries;

        for (int i = 0; i < tries; i++)
        {
            int roomWidth = Random.Range(minWidth, maxWidth + 1);
            int roomHeight = Random.Range(minHeight, maxHeight + 1);

            // The last room tile must be at most size - 2.
            int x = Random.Range(1, this.width - roomWidth);
            int y = Random.Range(1, this.height - roomHeight);

            var room = new Room(x, y, roomWidth, roomHeight);

            if (Overlaps(room))
            {
                continue;
            }

            Carve(room);

            if (rooms.Count > 0)
            {
                Connect(rooms[rooms.Count - 1], room);
            }

            rooms.Add(room);
        }
    }

    /// <summary>
    /// 1 on a room or corridor tile, 0 elsewhere (also outside the map).
    /// </summary>
    public int GetTileAt(int x, int y)
    {
        if (x < 0 || y < 0 || x >= width || y >= height)
        {
            return Empty;
        }

        return tiles[x, y];
    }

    bool Overlaps(Room room)
    {
        foreach (var other in rooms)
        {
            // A gap of one tile is kept so two rooms never merge into one.
            if (room.X <= other.X + other.Width && other.X <= room.X + room.Width &&
                room.Y <= other.Y + other.Height && other.Y <= room.Y + room.Height)
            {
                return true;
            }
        }

        return false;
    }

    void Carve(Room room)
    {
        for (int x = room.X; x < room.X + room.Width; x++)
        {
            for (int y = room.Y; y < room.Y + room.Height; y++)
            {
                tiles[x, y] = Floor;
            }
        }
    }

    /// <summary>
    /// An L-shaped corridor from one centre to the other, going across first or up first at
    /// random.
    /// </summary>
    void Connect(Room from, Room to)
    {
        int x1 = from.CenterX;
        int y1 = from.CenterY;
        int x2 = to.CenterX;
        int y2 = to.CenterY;

        if (Random.value < 0.5f)
        {
            CarveHorizontal(x1, x2, y1);
            CarveVertical(y1, y2, x2);
        }
        else
        {
            CarveVertical(y1, y2, x1);
            CarveHorizontal(x1, x2, y2);
        }
    }

    void CarveHorizontal(int x1, int x2, int y)
    {
        for (int x = Math.Min(x1, x2); x <= Math.Max(x1, x2); x++)
        {
            tiles[x, y] = Floor;
        }
    }

    void CarveVertical(int y1, int y2, int x)
    {
        for (int y = Math.Min(y1, y2); y <= Math.Max(y1, y2); y++)
        {
            tiles[x, y] = Floor;
        }
    }

    class Room
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Room(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int CenterX
        {
            get { return X + Width / 2; }
        }

        public int CenterY
        {
            get { return Y + Height / 2; }
        }
    }
}
