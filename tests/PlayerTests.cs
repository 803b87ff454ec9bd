/*
 * Checks player death and respawn, checkpoints, coins, chests and the lottery dialog. Contacts are
 * driven by sending the physics messages directly with built colliders. Results are read from
 * components, PlayerPrefs, GameManager and the LotoDialog instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static UnityEngine.Inspector;

public class PlayerTests : SceneTest
{
	/// <summary>
	/// Counts "OnPlayerRespawned" messages once it is registered through Messenger.RegisterAll.
	/// </summary>
	class Listener
	{
		public int respawns;

		[Messenger.Handler("OnPlayerRespawned", false)]
		void OnRespawned() => respawns++;
	}

	[Fact]
	public void EnemyLayerContactKillsThePlayerAndOnlyADeadPlayerRespawns()
	{
		var player = Make("Player", Player, 0).AddComponent<PlayerCollisionLogic>().gameObject;
		var button = new GameObject().AddComponent<RespawnButton>();
		var listener = new Listener();
		Messenger.RegisterAll(listener);
		PlayerLoop.Run(1);
		// Pressing while alive does nothing; the final count of 2 comes from the two deaths, not
		// the extra presses.
		button.OnPointerDown(null);
		// An Enemy-tagged object on the Ground layer does not kill, so the layer decides, not the
		// tag.
		player.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Make("Enemy", Ground, 0) });
		Assert.False(button.isDead);
		player.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Make("Enemy", Enemy, 0) });
		Assert.True(button.isDead);
		button.OnPointerDown(null);
		Assert.False(button.isDead);
		player.SendMessage("OnParticleCollision", Make("Enemy", Enemy, 0));
		Assert.True(button.isDead);
		button.OnPointerDown(null);
		button.OnPointerDown(null);
		Assert.Equal(2, listener.respawns);
	}

	[Fact]
	public void OnlyACheckpointsFirstTouchMovesTheRespawnPoint()
	{
		var respawn = new GameObject().transform;
		var used = new Sprite();
		var points = new[] { 3, 8 }.Select(x => Make("Untagged", 0, x)).ToArray();
		foreach (var point in points) {
			point.AddComponent<SpriteRenderer>();
			Set(point.AddComponent<Checkpoint>(), ("respawn", respawn), ("usedSprite", used));
		}
		foreach (var point in new[] { points[0], points[1], points[0] }) {
			// Each point passes its own box collider as the entering one. The order 3, 8, 3 leaves
			// the respawn at 8, since the first point was already used.
			point.SendMessage("OnTriggerEnter2D", point.GetComponent<BoxCollider2D>());
		}
		Assert.Equal(8, respawn.position.x);
		Assert.Same(used, points[0].GetComponent<SpriteRenderer>().sprite);
	}

	static Coin MakeCoin()
	{
		var coin = new GameObject();
		coin.AddComponent<SpriteRenderer>();
		coin.AddComponent<CircleCollider2D>();
		return Set(coin.AddComponent<Coin>(), ("amplitude", 1f), ("duration", 1f), ("die", coin.AddComponent<ParticleSystem>()), ("bip", coin.AddComponent<AudioSource>()));
	}

	[Fact]
	public void CoinBobsAndIsCollectedOnceWithItsSoundOnlyWhileSoundIsOn()
	{
		var coins = new[] { MakeCoin(), MakeCoin() };
		var heights = Enumerable.Range(0, 100).Select(i => { PlayerLoop.Run(1); return coins[0].transform.position.y; }).ToList();
		// With amplitude 1, the coin bobs from -0.5 to 0.5 over the 100 frames.
		Assert.Equal(-0.5f, heights.Min(), 2);
		Assert.Equal(0.5f, heights.Max(), 2);
		var player = Make("Player", Player, 0).GetComponent<BoxCollider2D>();
		coins[0].gameObject.SendMessage("OnTriggerEnter2D", player);
		coins[0].gameObject.SendMessage("OnTriggerEnter2D", player);
		PlayerPrefs.SetInt("Sound", 0);
		coins[1].gameObject.SendMessage("OnTriggerEnter2D", player);
		// The second touch of coin 0 adds nothing, and coin 1 still counts with sound off, so both
		// stores hold 2. Only coin 1 stays silent.
		Assert.Equal((2, 2), (PlayerPrefs.GetInt("Coins"), GameManager.GetCoinCount()));
		Assert.False(coins[0].GetComponent<SpriteRenderer>().enabled || coins[0].GetComponent<CircleCollider2D>().enabled);
		Assert.True(coins[0].die.isPlaying && coins[0].bip.isPlaying);
		Assert.False(coins[1].bip.isPlaying);
	}

	static Chest MakeChest(int id, float spawn = 1, float win = 0.5f)
	{
		var go = Make("Untagged", 0, id);
		// The chest sits at x = id, with spawn chance 1 and win chance 0.5 by default.
		var chest = Set(go.AddComponent<Chest>(), ("id", id), ("spawnPropability", spawn), ("winPropability", win), ("root", new GameObject().transform), ("top", new GameObject()));
		(chest.locked, chest.opened) = (go.AddComponent<ParticleSystem>(), new GameObject().AddComponent<ParticleSystem>());
		return chest;
	}

	[Fact]
	public void ChestSquashesThenStopsTimeForTheLotteryAndOpens()
	{
		var chest = MakeChest(5);
		PlayerLoop.Run(13);
		Assert.InRange(chest.root.localScale.x, 1.04f, 1.05f);
		chest.gameObject.SendMessage("OnTriggerEnter2D", Make("Player", Player, 0).GetComponent<BoxCollider2D>());
		// Touching the player freezes time and shows the lottery until Draw.
		Assert.Equal(0, Time.timeScale);
		Assert.True(LotoDialog.Instance.gameObject.activeSelf);
		LotoDialog.Instance.Draw();
		PlayerLoop.Run(5);
		Assert.True(GameManager.FindChestDataById(5));
		Assert.Equal(Vector3.one, chest.root.localScale);
		Assert.False(chest.GetComponent<BoxCollider2D>().enabled || chest.top.activeSelf || chest.locked.isPlaying);
		Assert.True(chest.opened.isPlaying);
	}

	[Fact]
	public void ChestsShowByTheirSceneRules()
	{
		GameManager.OpenChest(2);
		var chests = new[] { MakeChest(1), MakeChest(2), MakeChest(3, 0) }.ToList();
		PlayerLoop.Run(1);
		SceneManager.LoadScene("Generator");
		chests.Add(MakeChest(2, 0));
		PlayerLoop.Run(1);
		GameManager.FreeSkins = 0;
		chests.Add(MakeChest(4));
		PlayerLoop.Run(1);
		// In the Level scene, the already opened chest 2 and chest 3 with spawn chance 0 stay
		// hidden. In Generator, chest 2 shows despite both and gets a win chance of 0.4. With no
		// free skins left, chest 4 hides.
		Assert.Equal(new[] { true, false, false, true, false }, chests.Select(c => c.gameObject.activeSelf));
		Assert.Equal(0.4f, chests[3].winPropability);
	}

	[Fact]
	public void LotteryDrawsAtTheChestsChanceAndClosingLeavesItShut()
	{
		var player = Make("Player", Player, 0).GetComponent<BoxCollider2D>();
		var chests = new[] { MakeChest(1, 1, 1), MakeChest(2, 1, 0), MakeChest(3) };
		PlayerLoop.Run(1);
		foreach (var chest in chests) {
			chest.gameObject.SendMessage("OnTriggerEnter2D", player);
			if (chest.id < 3) {
				LotoDialog.Instance.Draw();
			} else {
				LotoDialog.Instance.Close();
			}
			Assert.Equal(1, Time.timeScale);
		}
		// Each Draw or Close restores time. Only chest 1, with win chance 1, takes a free skin,
		// and only the closed chest keeps its top and shows the dialog again.
		Assert.Equal(GameManager.FreeSkinCount - 1, GameManager.FreeSkins);
		Assert.Equal(new[] { false, false, true }, chests.Select(c => c.top.activeSelf));
		chests[2].gameObject.SendMessage("OnTriggerEnter2D", player);
		Assert.True(LotoDialog.Instance.gameObject.activeSelf);
	}
}
