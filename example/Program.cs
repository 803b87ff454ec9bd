// Does Unity's part for one level: builds the "Generator" scene's objects in code, sets their fields
// as the inspector would, runs the stand-in's player loop and, as the physics and the player would,
// moves the player, delivers the touches and presses. Every outcome printed comes from src/.
using System.Linq;
using System.Reflection;
using CreativeSpore.SuperTilemapEditor;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using static System.Console;

class Program
{
    static void Main()
    {
        SceneManager.LoadScene("Generator");
        PlayerPrefs.DeleteAll();
        Random.InitState(7);
        int player = LayerMask.NameToLayer("Player"), enemy = LayerMask.NameToLayer("Enemy"), ground = LayerMask.NameToLayer("Ground");

        // The ground: a row of tiles with two empty rows above it, decorated by one pattern.
        var tilemap = new GameObject("Ground").AddComponent<Tilemap>();
        for (int x = 0; x < 90; x++) {
            tilemap.SetTileData(x % 30, x / 30, x < 30 ? 1 : uint.MaxValue);
        }
        var pattern = ScriptableObject.CreateInstance<Pattern>();
        pattern.BuildGrid();
        pattern.tileIdsBefore[6] = pattern.tileIdsBefore[7] = pattern.tileIdsBefore[8] = 1;
        pattern.tileIdsAfter[4] = 7;
        pattern.radius = 5;
        var generator = tilemap.gameObject.AddComponent<Generator>();
        generator.tilemap = tilemap;
        generator.reservedPoints.Add(new Vector2(15, 1));
        generator.patterns = new[] { new Generator.PatternInfo { pattern = pattern, propability = 0.5f } };
        generator.Do();
        int changed = Enumerable.Range(0, 30).Count(x => tilemap.GetTileData(x, 1) != uint.MaxValue);
        WriteLine($"generator: {changed} tiles changed, mesh rebuilt {tilemap.meshUpdates} time(s)");

        new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        var body = new GameObject("Player") { tag = "Player", layer = player };
        body.AddComponent<PlayerCollisionLogic>();
        body.transform.position = new Vector3(0, 10, 0);
        var playerCollider = body.AddComponent<BoxCollider2D>();
        var button = new GameObject("RespawnButton").AddComponent<RespawnButton>();

        var coin = new GameObject("Coin");
        coin.AddComponent<SpriteRenderer>();
        coin.AddComponent<CircleCollider2D>();
        var coinScript = coin.AddComponent<Coin>();
        (coinScript.amplitude, coinScript.duration) = (0.5f, 1);
        (coinScript.die, coinScript.bip) = (coin.AddComponent<ParticleSystem>(), coin.AddComponent<AudioSource>());

        var respawn = new GameObject("RespawnPoint").transform;
        var checkpoint = new GameObject("Checkpoint");
        checkpoint.transform.position = new Vector3(12, 1, 0);
        checkpoint.AddComponent<SpriteRenderer>();
        Set(checkpoint.AddComponent<Checkpoint>(), ("respawn", respawn), ("usedSprite", new Sprite()));

        var chestObject = new GameObject("Chest");
        chestObject.AddComponent<BoxCollider2D>();
        var chest = chestObject.AddComponent<Chest>();
        (chest.root, chest.top) = (new GameObject("ChestBody").transform, new GameObject("ChestLid"));
        (chest.locked, chest.opened) = (chestObject.AddComponent<ParticleSystem>(), chest.root.gameObject.AddComponent<ParticleSystem>());

        // A head on the Enemy layer with a wall ahead of it, 14 units to the right.
        var head = Enemy("Head", new Vector3(0, 5, 0), enemy);
        var headController = head.AddComponent<BadHeadController>();
        headController.point = new Vector3(1, 0, 0);
        headController.collisionMask = 1 << player | 1 << ground;
        var headLooks = head.AddComponent<BadHeadAnimation>();
        (headLooks.controller, headLooks.body) = (headController, new GameObject("HeadBody").transform);
        (headLooks.rndr, headLooks.sawCollided) = (head.AddComponent<SpriteRenderer>(), new Sprite());
        head.AddComponent<EnemyAudio>().enemyBehaviour = headController;
        var placement = head.AddComponent<BadHeadForGenerator>();
        (placement.groundMask, placement.mask) = (1 << ground, 1 << player);
        Wall(14.5f, 5, ground);

        // A slider between two walls, six units to each side.
        var slider = Enemy("Slider", new Vector3(40, 0, 0), enemy);
        var rigidbody = slider.AddComponent<Rigidbody2D>();
        var sliderController = slider.AddComponent<BadSliderController>();
        (sliderController.runAcceleration, sliderController.dump, sliderController.target) = (20, 0.9f, 1 << player);
        var sliderLooks = slider.AddComponent<BadSliderAnimation>();
        (sliderLooks.controller, sliderLooks.movePaticle) = (sliderController, slider.AddComponent<ParticleSystem>());
        slider.AddComponent<BadSliderDestroyer>().mask = 1 << player;
        slider.AddComponent<EnemyAudio>().enemyBehaviour = sliderController;
        Wall(34, 0, ground);
        Wall(46, 0, ground);

        var ad = new GameObject("AdCharacter");
        var skeleton = ad.AddComponent<SkeletonAnimation>();
        ad.AddComponent<AdAnimation>();
        var palette = new GameObject("PaletteItem").AddComponent<Drag>();
        palette.prefab = new GameObject("Block");
        var garbage = new GameObject("Garbage").AddComponent<Garbage>();

        headController.info.onDetect += () => WriteLine($"head: detects the player at {Time.time:0.00} s");
        headController.info.onMiss += () => WriteLine($"head: misses the player at {Time.time:0.00} s");
        headController.info.onDirectionChanged += direction => WriteLine($"head: turns {direction}");
        headController.info.onAttack += () => WriteLine("head: attacks");
        sliderController.info.onDetect += () => WriteLine("slider: detects the player");
        sliderController.info.onMiss += () => WriteLine("slider: misses the player");

        PlayerLoop.Run(1);
        WriteLine(head.activeSelf ? $"head: flies {headController.point.x:0.00} to the right" : "head: deactivated by its placement");
        PlayerLoop.Run(49);

        coin.SendMessage("OnTriggerEnter2D", playerCollider);
        WriteLine($"coin: owned {PlayerPrefs.GetInt("Coins")}, picked up {GameManager.GetCoinCount()}");
        checkpoint.SendMessage("OnTriggerEnter2D", playerCollider);
        WriteLine($"checkpoint: respawn point {respawn.position}");
        chestObject.SendMessage("OnTriggerEnter2D", playerCollider);
        WriteLine($"chest: time scale {Time.timeScale}, lottery showing {LotoDialog.Instance.gameObject.activeSelf}");
        LotoDialog.Instance.Draw();
        WriteLine($"chest: lid shown {chest.top.activeSelf}, free skins {GameManager.FreeSkins}, time scale {Time.timeScale}");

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

        Drop(palette, new Vector3(300, 300, 0), () => garbage.OnPointerEnter(null));
        Drop(palette, new Vector3(1500, 800, 0), () => garbage.OnPointerExit(null));
        var copies = Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name == "Block(Clone)").ToList();
        WriteLine($"palette: {copies.Count} copy left, at {copies[0].position}");
    }

    // Presses the palette item, drags out of it to the pointer and releases there.
    static void Drop(Drag palette, Vector3 pointer, System.Action release)
    {
        palette.OnPointerDown(null);
        palette.OnPointerExit(null);
        Input.mousePosition = pointer;
        PlayerLoop.Run(2);
        release();
        palette.OnPointerUp(null);
    }

    static GameObject Enemy(string name, Vector3 position, int layer)
    {
        var enemy = new GameObject(name) { tag = "Enemy", layer = layer };
        enemy.transform.position = position;
        enemy.AddComponent<BoxCollider2D>();
        return enemy;
    }

    static void Wall(float x, float y, int layer)
    {
        var wall = new GameObject("Wall") { layer = layer };
        wall.transform.position = new Vector3(x, y, 0);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 4);
    }

    // What the inspector does for [SerializeField] private fields.
    static void Set(object target, params (string name, object value)[] fields)
    {
        foreach (var (name, value) in fields) {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
