// A stand-in for the Super Tilemap Editor package (CreativeSpore.SuperTilemapEditor), written from
// the game's calls in src/. The game only holds a reference to a Tileset, so it is empty here.
using UnityEngine;

namespace CreativeSpore.SuperTilemapEditor
{
    /// <summary>
    /// The package's tile set asset; the stand-in keeps nothing in it.
    /// </summary>
    public class Tileset : ScriptableObject
    {
    }
}
