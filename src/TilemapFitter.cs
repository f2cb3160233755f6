/*
 * Rebuilds the child tilemap by placing childBrushID tiles in every cell of the parent's grid
 * whose brush id is not parentBrushID, then rebuilds the child mesh.
 */
using UnityEngine;
using CreativeSpore.SuperTilemapEditor;

public class TilemapFitter : MonoBehaviour
{
	public int parentBrushID;
	public int childBrushID;
	public Tilemap parent;
	public Tilemap child;

	void Start()
	{

	}

	public void UpdateTilemap()
	{
		child.ClearMap();
		var childTileData = new TileData{ brushId = childBrushID };

		for(var i=0; i!=parent.GridHeight; ++i)
		{
			for(var j=0; j!=parent.GridWidth; ++j)
			{
				// The loop indices are offset by the parent's minimum grid coordinates, so both
				// maps use the parent's cell coordinates.
				var parentData = new TileData(parent.GetTileData(j + parent.MinGridX, i + parent.MinGridY));
				if(parentData.brushId != parentBrushID)
				{
					child.SetTileData(j + parent.MinGridX, i + parent.MinGridY, childTileData.BuildData());
				}
			}
		}
		child.UpdateMesh();
	}
}
