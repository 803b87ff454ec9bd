/*
 * Checks the tile pattern generator on a small built map, dragging copies onto a garbage target,
 * the ad character's animation timing and the analytics wrapper. Row turns a map row into text so
 * whole rows can be compared at once.
 */
using System.Collections.Generic;
using System.Linq;
using CreativeSpore.SuperTilemapEditor;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;
using static UnityEngine.Inspector;

public class LevelTests : SceneTest
{
	// A 12x3 map: a row of tile 1 under two empty rows.
	static Generator MakeGenerator(params Generator.PatternInfo[] patterns)
	{
		var map = new GameObject().AddComponent<Tilemap>();
		for (int i = 0; i < 36; i++) {
			// Index i fills column i % 12 of row i / 12. Row 0 gets tile 1 and the rest get
			// uint.MaxValue, which Row prints as '.'.
			map.SetTileData(i % 12, i / 12, i < 12 ? 1 : uint.MaxValue);
		}
		var generator = Set(map.gameObject.AddComponent<Generator>(), ("tilemap", map), ("patterns", patterns));
		return generator;
	}

	// A 3x3 pattern over three tiles 1 that puts tile at the after index.
	static Generator.PatternInfo Info(string maskID, float radius, float propability, int after, uint tile)
	{
		var pattern = ScriptableObject.CreateInstance<Pattern>();
		pattern.BuildGrid();
		// The results below show index 4 landing on map row 1 and index 1 on row 2, so indices 6
		// to 8 sit on the row of 1s.
		pattern.tileIdsBefore[6] = pattern.tileIdsBefore[7] = pattern.tileIdsBefore[8] = 1;
		pattern.tileIdsAfter[after] = tile;
		(pattern.maskID, pattern.radius) = (maskID, radius);
		return new Generator.PatternInfo { pattern = pattern, propability = propability };
	}

	static string Row(Tilemap map, int y) =>
		string.Concat(Enumerable.Range(0, 12).Select(x => new TileData(map.GetTileData(x, y)).tileId).Select(id => id < 0 ? '.' : (char)('0' + id)));

	[Fact]
	public void GeneratorAppliesEachPatternInOrderAndRebuildsTheMeshOnce()
	{
		var second = Info("", 0, 1, 1, 8);
		second.pattern.tileIdsBefore[4] = 7;
		// The second pattern also needs a 7 at index 4, so its 8s appear only because the first
		// pattern ran before it. Both runs cost one mesh rebuild.
		var generator = MakeGenerator(Info("", 0, 1, 4, 7), second);
		generator.Do();
		Assert.Equal(new[] { "111111111111", ".7777777777.", ".8888888888." }, new[] { 0, 1, 2 }.Select(y => Row(generator.tilemap, y)));
		Assert.Equal(1, generator.tilemap.meshUpdates);
	}

	[Fact]
	public void PatternsKeepApartBySharedMaskIDAndFromReservedPoints()
	{
		var generator = MakeGenerator(Info("m", 3, 1, 4, 7), Info("m", 3, 1, 1, 7), Info("n", 4, 1, 1, 8), Info("", 0, 0, 4, 9));
		generator.reservedPoints.Add(new Vector2(10, 0));
		generator.Do();
		// The second "m" pattern places nothing beside the first one's 7s, while "n" still places
		// at x 1 under an "m" 7. The pattern with chance 0 never places its 9.
		Assert.Equal(".7....7.....", Row(generator.tilemap, 1));
		Assert.Equal(".8.....8....", Row(generator.tilemap, 2));
	}

	static Transform[] Copies() => Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name == "Block(Clone)").ToArray();

	[Fact]
	public void DraggedCopyFollowsThePointerAndStaysOnlyWhenReleasedElsewhere()
	{
		new GameObject { tag = "MainCamera" }.AddComponent<Camera>();
		var item = new GameObject().AddComponent<Drag>();
		item.prefab = new GameObject("Block");
		var garbage = new GameObject().AddComponent<Garbage>();
		Input.mousePosition = new Vector3(1440, 810, 0);
		item.OnPointerDown(null);
		PlayerLoop.Run(1);
		Assert.Equal(new Vector3(40 / 9f, 2.5f, 0), Copies()[0].position);
		item.OnPointerUp(null);
		item.OnPointerDown(null);
		item.OnPointerExit(null);
		garbage.OnPointerEnter(null);
		item.OnPointerUp(null);
		// A copy released over the item or over the garbage is removed. Only a release after
		// leaving the item with no garbage under it keeps one.
		Assert.Empty(Copies());
		garbage.OnPointerExit(null);
		item.OnPointerDown(null);
		item.OnPointerExit(null);
		item.OnPointerUp(null);
		Assert.Single(Copies());
	}

	[Fact]
	public void AdCharacterGreetsAfterThreeSecondsThenLoops()
	{
		var ad = new GameObject();
		var state = ad.AddComponent<SkeletonAnimation>().state;
		ad.AddComponent<AdAnimation>();
		// Select is lazy, so the frames run while Assert.Equal enumerates it, reaching 1, 148,
		// 152, 380 and 388 in total. At 0.02 per frame, "hello" starts between 2.96 and 3.04
		// seconds.
		var names = new[] { 1, 147, 4, 228, 8 }.Select(frames => {
			PlayerLoop.Run(frames);
			return state.GetCurrent(0).Name + state.GetCurrent(0).Loop;
		});
		Assert.Equal(new[] { "nullAnimFalse", "nullAnimFalse", "helloFalse", "helloFalse", "helloLoopTrue" }, names);
	}

	[Fact]
	public void AnalyticsEventsReachTheServiceUnchanged()
	{
		var parameters = new Dictionary<string, object> { ["level"] = 3 };
		Analytics.events.Clear();
		MyAnalytics.CustomEvent(MyAnalytics.ProgressGameInitialized);
		MyAnalytics.CustomEvent(MyAnalytics.ProgressLevelCompleted, parameters);
		// A call without parameters is recorded with null, and the dictionary arrives with its
		// entries unchanged.
		Assert.Equal(new (string, IDictionary<string, object>)[] { ("Progress/GameInitialized", null), ("Progress/LevelCompleted", parameters) }, Analytics.events);
	}
}
