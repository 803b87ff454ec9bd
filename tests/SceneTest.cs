/*
 * Holds the layer numbers and helpers shared by the scene tests. xUnit makes a new instance for
 * every test, so the constructor runs before each one. Make builds tagged box colliders, and
 * Record logs enemy events as strings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts in a new scene, with a new player's data and the same random draws.
public abstract class SceneTest
{
	protected const int Player = 8, Enemy = 9, Ground = 10;

	/// <summary>
	/// Tests run one at a time because scene, prefs, seed and time scale are global.
	/// </summary>
	protected SceneTest()
	{
		SceneManager.LoadScene("Level");
		PlayerPrefs.DeleteAll();
		Random.InitState(1);
		Time.timeScale = 1;
	}

	protected static GameObject Make(string tag, int layer, float x, float y = 0, float height = 1)
	{
		var go = new GameObject(tag) { tag = tag, layer = layer };
		go.transform.position = new Vector3(x, y, 0);
		// The collider is 1 wide and height tall, centred on (x, y).
		go.AddComponent<BoxCollider2D>().size = new Vector2(1, height);
		return go;
	}

	protected static List<string> Record(EnemyBehaviour.EnemyInfo info)
	{
		var events = new List<string>();
		info.onDetect += () => events.Add("detect");
		info.onMiss += () => events.Add("miss");
		info.onAttack += () => events.Add("attack");
		info.onDirectionChanged += direction => events.Add(direction.ToString());
		return events;
	}
}
