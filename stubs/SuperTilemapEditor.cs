// Stand-in for Super Tilemap Editor (CreativeSpore.SuperTilemapEditor): a grid of tile data, with
// no tile art and no mesh.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CreativeSpore.SuperTilemapEditor
{
	public class Tileset : ScriptableObject { }

	// A cell's value: the low 16 bits hold the tile id (all set: no tile, -1), the next 12 the brush id.
	public struct TileData
	{
		public int tileId;
		public int brushId;

		public TileData(uint tileData)
		{
			tileId = (tileData & 0xFFFF) == 0xFFFF ? -1 : (int)(tileData & 0xFFFF);
			brushId = (int)(tileData >> 16 & 0xFFF);
		}
	}

	public class Tilemap : MonoBehaviour
	{
		readonly Dictionary<(int, int), uint> tiles = new();
		int minX, minY, maxX = -1, maxY = -1;
		public int meshUpdates;

		public int MinGridX => minX;
		public int MinGridY => minY;
		public int GridWidth => maxX - minX + 1;
		public int GridHeight => maxY - minY + 1;

		public uint GetTileData(int gridX, int gridY) => tiles.GetValueOrDefault((gridX, gridY), uint.MaxValue);

		public void SetTileData(int gridX, int gridY, uint tileData)
		{
			if (tiles.Count == 0) {
				minX = maxX = gridX;
				minY = maxY = gridY;
			}
			minX = Math.Min(minX, gridX);
			minY = Math.Min(minY, gridY);
			maxX = Math.Max(maxX, gridX);
			maxY = Math.Max(maxY, gridY);
			tiles[(gridX, gridY)] = tileData;
		}

		// The renderer's step: here it only counts the rebuilds.
		public void UpdateMesh() => meshUpdates++;
	}
}
