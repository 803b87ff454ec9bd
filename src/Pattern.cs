/*
 * Asset for an x by y tile pattern, holding the before grid, the after grid and the spacing radii
 * that Generator uses.
 */
using UnityEngine;
using CreativeSpore.SuperTilemapEditor;

public class Pattern : ScriptableObject
{
	public string maskID;
	public Tileset Tileset;
	public int x = 3;
	public int y = 3;
	public float radius;
	public float reservedRadius = 3f;
	public uint[] tileIdsBefore;
	public uint[] tileIdsAfter;
	public int[] tileIdxMap;
	public int[] symbolIdxMap;

	/// <summary>
	/// Reallocates all grids at x*y size, discarding their old contents. Before and after cells
	/// become uint.MaxValue, and tileIdxMap becomes the identity.
	/// </summary>
	public void BuildGrid () {
		tileIdsBefore = new uint[x * y];
		tileIdsAfter = new uint[x * y];
		tileIdxMap = new int[x * y];
		symbolIdxMap = new int[x * y];
		for (int i = 0; i < x * y; ++i) {
			tileIdsBefore[i] = uint.MaxValue;
			tileIdsAfter[i] = uint.MaxValue;
			tileIdxMap[i] = i;
		}
	}

}
