/*
 * Rewrites a Tilemap by pattern replacement. Do scans every cell for each PatternInfo. Where the
 * before grid matches, spacing holds and a random roll passes, it stamps the after grid and
 * records the centre. Patterns sharing a maskID share one list of centres. Edits land during the
 * scan, so later cells and patterns see them.
 */
using System.Collections;
using System.Collections.Generic;
using CreativeSpore.SuperTilemapEditor;
using UnityEngine;
using System;
using System.Linq;

public class Generator : MonoBehaviour
{
	public Tilemap tilemap;
	public uint[] backup;
	public List<Vector2> reservedPoints;
	public PatternInfo[] patterns;
	readonly Hashtable maskedPoints = new Hashtable();
	public int resumeId = -1;

	
	void Start () {
	
	}

	public void Do () {
		maskedPoints.Clear();
		foreach (var patternInfo in patterns) {
			FindPatternWithDelayChange (patternInfo, tilemap);
		}
		tilemap.UpdateMesh ();
	}

	public void FindPatternWithDelayChange (PatternInfo patternInfo, Tilemap map) {
		List<Vector2> list;
		if(!String.IsNullOrEmpty(patternInfo.pattern.maskID)) {
			if(maskedPoints.ContainsKey(patternInfo.pattern.maskID)) {
				list = (List<Vector2>)maskedPoints[patternInfo.pattern.maskID];
			} else {
				list = new List<Vector2>();
				maskedPoints.Add(patternInfo.pattern.maskID, list);
			}
		} else {
			list = new List<Vector2>();
		}

		Pattern pattern = patternInfo.pattern;
		float propability = patternInfo.propability;
		// Index x*(y-1) is the pattern's bottom-left cell, the one placed at the scan position;
		// for a 3x3 pattern that is 6.
		TileData primary = new TileData(pattern.tileIdsBefore[pattern.x*(pattern.y-1)]);

		for (int y = 0; y < map.GridHeight + map.MinGridY * 2; y++) {
			for (int x = 0; x < map.GridWidth + map.MinGridX * 2; x++) {
				TileData secondary = new TileData(map.GetTileData(x, y));

				if(primary.tileId == resumeId || (secondary.brushId != 0 && primary.brushId != 0 && (secondary.tileId == primary.tileId || secondary.brushId == primary.brushId)) ||
					(secondary.brushId == 0 && primary.brushId == 0 && secondary.tileId == primary.tileId)) {
					if(CheckDistance(new Vector2(x, y), pattern.reservedRadius, reservedPoints.ToArray()) && CheckDistance(new Vector2(x, y), pattern.radius, list.ToArray()) && 
						CheckPattern(x, y, map, pattern) && UnityEngine.Random.value < propability) {
						ChangePattern(x, y, map, pattern);
						// The recorded centre is offset by half the pattern size. For example, a
						// 3x3 stamp at (10, 4) is stored at (11.5, 5.5).
						list.Add(new Vector2(x + pattern.x / 2f, y + pattern.y / 2f));
					}
				}
			}
		}
	}

	/// <summary>
	/// True only when every position is at least distance away, and an empty array passes.
	/// </summary>
	public bool CheckDistance(Vector2 current, float distance, Vector2[] positions) {
		foreach(var pos in positions) {
			if(Vector2.Distance(current, pos) < distance) {
				return false;
			}
		}
		return true;
	}

	private bool CheckPattern(int x, int y, Tilemap map, Pattern pattern) {
		for (int j = 0; j < pattern.y; j++) {
			for (int i = 0; i < pattern.x; i++) {
				//check for map end
				if (x + i >= map.GridWidth || y + j >= map.GridHeight) {
					return false;
				}
				TileData checkTile = new TileData(map.GetTileData(x + i, y + j));
				// Pattern rows are stored top row first while j counts up from the bottom. For
				// example, in a 3x3 pattern, j 0 and i 0 read index 6.
				TileData patTile = new TileData(pattern.tileIdsBefore[pattern.x*(pattern.y-j-1) + i]);

				// A cell matches in three cases: the pattern tile equals resumeId, both tiles have
				// brushes that share a tile or brush id, or neither has a brush and the tile ids
				// agree.
				if(patTile.tileId == resumeId) continue; //ResumeId
				if (checkTile.brushId != 0 && patTile.brushId != 0 && (checkTile.tileId == patTile.tileId || checkTile.brushId == patTile.brushId)) continue; //All Logic
				if (checkTile.brushId == 0 && patTile.brushId == 0 && checkTile.tileId == patTile.tileId) continue; //Single logic
				return false;
			}
		}
		return true;
	}

	private void ChangePattern(int x, int y, Tilemap map, Pattern pattern) {
		for (int j = 0; j < pattern.y; j++) {
			for (int i = 0; i < pattern.x; i++) {
				TileData dat = new TileData(pattern.tileIdsAfter[pattern.x*(pattern.y-j-1) + i]);
				// A resumeId cell in the after grid leaves the map tile unchanged.
				if(dat.tileId == resumeId) continue;
				map.SetTileData(x + i, y + j, pattern.tileIdsAfter[pattern.x*(pattern.y-j-1) + i]);
			}
		}
	}

	[Serializable]
	public class PatternInfo {
		public Pattern pattern;
		[Range(0, 1)]
		public float propability = 0.15f;
	}
}
