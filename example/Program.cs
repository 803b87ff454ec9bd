// Does Unity's part for one level: builds the "Generator" scene in code, runs the player loop and, as
// physics and the player would, moves the player and delivers touches. Every outcome comes from src/.
using System.Linq;
using CreativeSpore.SuperTilemapEditor;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using static System.Console;
using static UnityEngine.Inspector;

class Program
{
	static void Main()
	{
		SceneManager.LoadScene("Generator");
		PlayerPrefs.DeleteAll();
		Random.InitState(7);
		int player = LayerMask.NameToLayer("Player"), enemy = LayerMask.NameToLayer("Enemy"), ground = LayerMask.NameToLayer("Ground");
		LayerMask players = 1 << player, walls = 1 << ground;

		// The ground: a row of tiles under two empty rows, decorated by one pattern.
		var tilemap = new GameObject("Ground").AddComponent<Tilemap>();
		for (int i = 0; i < 90; i++) {
			tilemap.SetTileData(i % 30, i / 30, i < 30 ? 1 : uint.MaxValue);
		}
		var pattern = ScriptableObject.CreateInstance<Pattern>();
		pattern.BuildGrid();
		pattern.tileIdsBefore[6] = pattern.tileIdsBefore[7] = pattern.tileIdsBefore[8] = 1;
		pattern.tileIdsAfter[4] = 7;
		pattern.radius = 5;
		var patterns = new[] { new Generator.PatternInfo { pattern = pattern, propability = 0.5f } };
		var generator = Set(tilemap.gameObject.AddComponent<Generator>(), ("tilemap", tilemap), ("patterns", patterns));
		generator.reservedPoints.Add(new Vector2(15, 1));
		generator.Do();
		int changed = Enumerable.Range(0, 30).Count(x => tilemap.GetTileData(x, 1) != uint.MaxValue);
		WriteLine($"generator: {changed} tiles changed, mesh rebuilt {tilemap.meshUpdates} time(s)");

		new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		var body = Make("Player", player, 0, 10);
		body.AddComponent<PlayerCollisionLogic>();
		var touch = body.GetComponent<BoxCollider2D>();
		var button = new GameObject("RespawnButton").AddComponent<RespawnButton>();
		var coin = new GameObject("Coin");
		coin.AddComponent<SpriteRenderer>();
		coin.AddComponent<CircleCollider2D>();
		Set(coin.AddComponent<Coin>(), ("amplitude", 0.5f), ("duration", 1f), ("die", coin.AddComponent<ParticleSystem>()), ("bip", coin.AddComponent<AudioSource>()));
		var respawn = new GameObject("RespawnPoint").transform;
		var checkpoint = Make("Checkpoint", 0, 12, 1);
		checkpoint.AddComponent<SpriteRenderer>();
		Set(checkpoint.AddComponent<Checkpoint>(), ("respawn", respawn), ("usedSprite", new Sprite()));
		var chest = Make("Chest", 0, 20, 1);
		var chestBody = new GameObject("ChestBody");
		var lid = new GameObject("ChestLid");
		Set(chest.AddComponent<Chest>(), ("root", chestBody.transform), ("top", lid), ("locked", chest.AddComponent<ParticleSystem>()), ("opened", chestBody.AddComponent<ParticleSystem>()));

		// A head with a wall 14 units to its right, and a slider between two walls.
		var head = Make("Enemy", enemy, 0, 5);
		var headController = Set(head.AddComponent<BadHeadController>(), ("point", new Vector3(1, 0, 0)), ("collisionMask", (LayerMask)(players | walls)));
		Set(head.AddComponent<BadHeadAnimation>(), ("controller", headController), ("body", new GameObject("HeadBody").transform), ("rndr", head.AddComponent<SpriteRenderer>()), ("sawCollided", new Sprite()));
		head.AddComponent<EnemyAudio>().enemyBehaviour = headController;
		Set(head.AddComponent<BadHeadForGenerator>(), ("groundMask", walls), ("mask", players));
		var slider = Make("Enemy", enemy, 40, 0);
		var rigidbody = slider.AddComponent<Rigidbody2D>();
		var sliderController = Set(slider.AddComponent<BadSliderController>(), ("runAcceleration", 20f), ("dump", 0.9f), ("target", players));
		Set(slider.AddComponent<BadSliderAnimation>(), ("controller", sliderController), ("movePaticle", slider.AddComponent<ParticleSystem>()));
		slider.AddComponent<BadSliderDestroyer>().mask = players;
		slider.AddComponent<EnemyAudio>().enemyBehaviour = sliderController;
		foreach (float x in new[] { 14.5f, 34, 46 }) {
			Make("Untagged", ground, x, x < 20 ? 5 : 0).GetComponent<BoxCollider2D>().size = new Vector2(1, 4);
		}

		var ad = new GameObject("AdCharacter");
		var skeleton = ad.AddComponent<SkeletonAnimation>();
		ad.AddComponent<AdAnimation>();
		var palette = Set(new GameObject("PaletteItem").AddComponent<Drag>(), ("prefab", new GameObject("Block")));
		var garbage = new GameObject("Garbage").AddComponent<Garbage>();

		headController.info.onDetect += () => WriteLine($"head: detects the player at {Time.time:0.00} s");
		headController.info.onAttack += () => WriteLine("head: attacks");
		sliderController.info.onDetect += () => WriteLine("slider: detects the player");

		PlayerLoop.Run(1);
		WriteLine(head.activeSelf ? $"head: flies {headController.point.x:0.00} to the right" : "head: deactivated by its placement");
		PlayerLoop.Run(49);
		coin.SendMessage("OnTriggerEnter2D", touch);
		WriteLine($"coin: owned {PlayerPrefs.GetInt("Coins")}, picked up {GameManager.GetCoinCount()}");
		checkpoint.SendMessage("OnTriggerEnter2D", touch);
		WriteLine($"checkpoint: respawn point {respawn.position}");
		chest.SendMessage("OnTriggerEnter2D", touch);
		WriteLine($"chest: time scale {Time.timeScale}, lottery showing {LotoDialog.Instance.gameObject.activeSelf}");
		LotoDialog.Instance.Draw();
		WriteLine($"chest: lid shown {lid.activeSelf}, free skins {GameManager.FreeSkins}, time scale {Time.timeScale}");

		body.transform.position = head.transform.position + new Vector3(3, 0, 0);
		PlayerLoop.Run(25);
		head.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = body });
		body.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = head });
		WriteLine($"player: dead {button.isDead}");
		button.OnPointerDown(null);
		WriteLine($"player: dead {button.isDead}");

		body.transform.position = new Vector3(44, 0, 0);
		PlayerLoop.Run(25);
		WriteLine($"slider: at x {slider.transform.position.x:0.00}, speed {rigidbody.velocity.x:0.00}");
		for (int i = 0; i < 3; i++) {
			WriteLine($"ad character: {skeleton.state.GetCurrent(0).Name} at {Time.time:0.00} s");
			PlayerLoop.Run(150);
		}

		// Two copies dragged out of the palette item: one dropped on the garbage, one beside it.
		void Drag(float x)
		{
			palette.OnPointerDown(null);
			palette.OnPointerExit(null);
			Input.mousePosition = new Vector3(x, 800, 0);
			PlayerLoop.Run(2);
		}
		Drag(300);
		garbage.OnPointerEnter(null);
		palette.OnPointerUp(null);
		garbage.OnPointerExit(null);
		Drag(1500);
		palette.OnPointerUp(null);
		var copies = Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name == "Block(Clone)").ToList();
		WriteLine($"palette: {copies.Count} copy left, at {copies[0].position}");
	}

	static GameObject Make(string tag, int layer, float x, float y)
	{
		var go = new GameObject(tag) { tag = tag, layer = layer };
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<BoxCollider2D>();
		return go;
	}
}
