using System.Collections.Generic;
using System.Linq;
using CreativeSpore.SuperTilemapEditor;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class GeneratorTests
{
    static uint T(int brush, int tile = 0) => new TileData { brushId = brush, tileId = tile }.BuildData();

    static int Brush(Tilemap map, int x, int y) => new TileData(map.GetTileData(x, y)).brushId;

    static MapGenerator Maze(int sizeY, int wall) => Host.Make<MapGenerator>("Maze", ("tilemap", Row()), ("mapSizeX", 5), ("mapSizeY", sizeY),
        ("startX", 1), ("startY", 1), ("wallXSize", wall), ("wallYSize", wall), ("noneXSize", 2), ("noneYSize", 2), ("rectOffset", 2));

    [Fact]
    public void LabyrinthReachesEveryRoomOpensPitsAndPaintsWallsAndBorder()
    {
        Host.Fresh();
        var gen = Maze(4, 1);
        gen.pitProbabilityX = 1;
        gen.GenerateLabyrinth();
        var seen = new HashSet<Cell>();
        void Walk(Cell c)
        {
            if (c != null && c.Type == 0 && seen.Add(c))
                foreach (var n in new[] { c.Left, c.Right, c.Up, c.Down })
                    Walk(n);
        }
        Walk(gen.GetMap()[3, 3]);
        foreach (var c in gen.GetMap())
        {
            Assert.True(c.X % 2 == 0 || c.Y % 2 == 0 || seen.Contains(c));
            Assert.False(c.X > 0 && c.Y > 0 && c.X < 10 && c.Y < 8 && c.Type + c.Left.Type + c.Right.Type == 3);
            var p = gen.ConvertToTilemapPosition(c);
            Assert.Equal(c.Type * 2, Brush(gen.tilemap, (int)p.x, (int)p.y));
        }
        Assert.Equal(2, Brush(gen.tilemap, -2, -2));
        Assert.Equal(2, Brush(gen.tilemap, 17, 14));
    }

    [Fact]
    public void DungeonWithSizesOfTwoPaintsWallsAndOpenTiles()
    {
        Host.Fresh();
        var gen = Maze(5, 2);
        gen.GenerateDungeon();
        var brushes = Enumerable.Range(0, 22 * 22).Select(i => Brush(gen.tilemap, i % 22, i / 22)).ToList();
        Assert.Contains(0, brushes);
        Assert.All(brushes.Take(22), b => Assert.Equal(2, b));
    }

    [Fact]
    public void EdgeCellsOfferInnerRoomsAndSubCellsFollowOpenWalls()
    {
        Host.Fresh();
        var cells = new Cell[5, 5];
        foreach (var i in Enumerable.Range(0, 25))
            cells[i % 5, i / 5] = new Cell(i % 5, i / 5, cells);
        var c = cells[1, 1];
        Assert.Equal(new[] { cells[3, 1], cells[1, 3] }, c.GetCells());
        cells[3, 1].Used = cells[1, 3].Used = true;
        Assert.Null(c.GetCells());
        cells[2, 1].Type = cells[0, 1].Type = 0;
        Assert.Equal(new[] { cells[3, 1] }, c.GetSubCells());
    }

    static Tilemap Row(params uint[] tiles)
    {
        var map = new GameObject("Map").AddComponent<Tilemap>();
        for (int x = 0; x < tiles.Length; x++)
            map.SetTileData(x, 0, tiles[x]);
        return map;
    }

    static uint[] Do(int from, uint[] row, params (uint[] before, uint[] after, float chance, string mask, float radius)[] rules)
    {
        var map = Row();
        for (int x = 0; x < row.Length; x++)
            map.SetTileData(from + x, 0, row[x]);
        Host.Make<Generator>("Generator", ("tilemap", map), ("patterns", rules.Select(r => new Generator.PatternInfo { propability = r.chance,
            pattern = Host.Set(ScriptableObject.CreateInstance<Pattern>(), ("x", r.before.Length), ("y", 1), ("tileIdsBefore", r.before),
                ("tileIdsAfter", r.after), ("maskID", r.mask), ("radius", r.radius)) }).ToArray())).Do();
        return row.Select((_, x) => map.GetTileData(from + x, 0)).ToArray();
    }

    [Fact]
    public void GeneratorRewritesMatchesByWildcardsSpacingAndChance()
    {
        Host.Fresh();
        uint a = T(1, 1), b = T(2, 2), any = uint.MaxValue, plain = T(0, 7);
        Assert.Equal(new[] { b, b, b, plain, b, a }, Do(0, new[] { a, a, a, plain, a, a }, (new[] { a, any }, new[] { b, any }, 1, "", 0)));
        Assert.Equal(new[] { b, a, a, a, b, a, a, a, b, a }, Do(0, Enumerable.Repeat(a, 10).ToArray(),
            (new[] { a }, new[] { T(4, 4) }, 0, "", 0), (new[] { a }, new[] { b }, 1, "m", 3), (new[] { a }, new[] { T(3, 3) }, 1, "m", 3)));
        foreach (var from in new[] { -2, 1 })
            Assert.Equal(new[] { b, b, b }, Do(from, new[] { a, a, a }, (new[] { a }, new[] { b }, 1, "", 0)));
    }

    [Fact]
    public void FitterFillsChildWhereParentLacksItsBrush()
    {
        Host.Fresh();
        var parent = Row(T(0, 7));
        parent.SetTileData(-1, 0, T(1));
        parent.SetTileData(1, 1, T(1));
        var child = Row();
        child.SetTileData(5, 0, T(9));
        Host.Make<TilemapFitter>("Fitter", ("parent", parent), ("child", child), ("parentBrushID", 1), ("childBrushID", 2)).UpdateTilemap();
        uint e = uint.MaxValue, c = T(2);
        Assert.Equal(new[] { e, c, c, c, c, e, e }, new[] { (-1, 0), (0, 0), (1, 0), (-1, 1), (0, 1), (1, 1), (5, 0) }.Select(p => child.GetTileData(p.Item1, p.Item2)));
    }

    static BadHeadForGenerator Head(float pointX)
    {
        var g = new GameObject("BadHead", typeof(BadHeadForGenerator)).GetComponent<BadHeadForGenerator>();
        g.GetComponent<BadHeadController>().point = new Vector3(pointX, 0, 0);
        g.groundMask = 1 << 8;
        g.mask = 1 << 9;
        Engine.Frame();
        return g;
    }

    [Fact]
    public void BadHeadForGeneratorNeedsRoomAndNoHeroInItsPath()
    {
        Host.Fresh();
        Host.Box(5, 0, 8, "Untagged");
        Assert.False(Head(1).gameObject.activeSelf);
        Assert.False(Head(-1).gameObject.activeSelf);
        Host.Box(-20, 0, 8, "Untagged");
        var hero = Host.Box(5);
        var kept = Head(-1);
        Assert.True(kept.gameObject.activeSelf && !kept.enabled);
        Assert.InRange(kept.GetComponent<BadHeadController>().point.x, -18.5f, -6f);
        hero.transform.position = new Vector3(-4, 0, 0);
        Assert.False(Head(-1).gameObject.activeSelf);
    }

    [Fact]
    public void ContinueReloadsWithAnAdEveryThirdTimeMenuResets()
    {
        Host.Fresh();
        Host.Dialog<CompletedGeneratorDialog>("dieCount");
        var dialog = CompletedGeneratorDialog.Instance;
        int shown = 0;
        for (int i = 0; i < 3; i++)
        {
            Time.timeScale = 0;
            Advertisement.PrepareTestAd(ShowResult.Finished);
            dialog.OnContinue();
            shown += Advertisement.IsReady() ? 0 : 1;
        }
        Advertisement.Show();
        Assert.Equal(1, shown);
        Assert.Equal("Generator", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Assert.False(dialog.gameObject.activeSelf);
        LevelHelper.complexity = 4;
        dialog.OnMenu();
        Assert.Equal(0, LevelHelper.complexity);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }
}
