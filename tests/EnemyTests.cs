/*
 * Checks the enemy parts in a scene built fresh for each test: the event hub on EnemyBehaviour,
 * the patrolling head and the component that places it, the chasing slider, and the looks and
 * sounds of these enemies. Each test builds objects with Make on the shared layers and records
 * info events with Record. It advances frames with PlayerLoop.Run, then compares positions,
 * velocities, scales or the order of the recorded events.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.Inspector;

public class EnemyTests : SceneTest
{
	[Fact]
	public void EnemyInfoRaisesEachEventOnlyOnARealChangeOrWhenForced()
	{
		var info = new GameObject().AddComponent<EnemyBehaviour>().info;
		// These calls run before recording. They leave the info missed, facing Left and past one
		// attack, so the first Detect below is a real change and ChangeDirection(Left) is not.
		info.Detect(); info.Miss(); info.ChangeDirection(Direction.Left); info.Attack();
		var events = Record(info);
		// Record does not cover state changes, so they are logged by name. No "Sleeping" is
		// expected, so that call counts as no change here.
		info.onStateChanged += state => events.Add(state.ToString());

		info.Detect(); info.Detect(); info.Detect(true);
		info.Miss(); info.Miss(); info.Miss(true);
		info.ChangeState(EnemyState.Sleeping); info.ChangeState(EnemyState.Dead); info.ChangeState(EnemyState.Dead, true);
		info.ChangeDirection(Direction.Left); info.ChangeDirection(Direction.Right); info.ChangeDirection(Direction.Right, true);
		info.Attack();

		// In each group the plain repeat is dropped and the forced call raises again. Attack
		// raises on every call, even right after an earlier one.
		Assert.Equal(new[] { "detect", "detect", "miss", "miss", "Dead", "Dead", "Right", "Right", "attack" }, events);
	}

	/// <summary>
	/// Builds a head whose patrol point has x pointX and which collides only with the player layer.
	/// </summary>
	static BadHeadController Head(float x, float y, float pointX)
	{
		var head = Make("Enemy", Enemy, x, y).AddComponent<BadHeadController>();
		head.point = new Vector3(pointX, 0, 0);
		head.collisionMask = 1 << Player;
		return head;
	}

	[Fact]
	public void HeadPatrolsEasedAndEndlesslyTurningAtEachEnd()
	{
		var head = Head(0, 0, 6);
		var events = Record(head.info);
		// After 51 frames the head has covered 1.5 of its 6 units, and 152 frames bring it to 6.
		// Four legs of about 150 frames take 604 frames back to x 0, with one direction event per
		// turn.
		PlayerLoop.Run(51);
		Assert.Equal(1.5f, head.transform.position.x, 2);
		PlayerLoop.Run(101);
		Assert.Equal(6f, head.transform.position.x, 1);
		Assert.Equal(new[] { "Left" }, events);
		PlayerLoop.Run(452);
		Assert.Equal(0f, head.transform.position.x, 1);
		Assert.Equal(new[] { "Left", "Right", "Left", "Right" }, events);
	}

	[Fact]
	public void HeadSeeingThePlayerWithDetectionOnSpeedsUpAndAttacksOnTouch()
	{
		// The second player sits only in the blind head's row at y 10, so both heads have a player
		// 4 units ahead.
		var player = Make("Player", Player, 4);
		Make("Player", Player, 4, 10);
		var head = Head(0, 0, 6);
		var blind = Head(0, 10, 6);
		blind.info.detection = false;
		var events = Record(head.info);
		PlayerLoop.Run(51);
		Assert.Equal(4.5f, head.transform.position.x, 2);
		Assert.Equal(1.5f, blind.transform.position.x, 2);
		PlayerLoop.Run(29);
		head.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = player });
		blind.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = player });
		// The seeing head reaches 4.5 while the blind one is at 1.5. It detects, misses once past
		// the player at 4, turns Left, detects on the way back and attacks on touch.
		Assert.Equal(new[] { "detect", "miss", "Left", "detect", "attack" }, events);
		// With detection off, the player in its row is never detected.
		Assert.False(blind.info.detected);
	}

	[Fact]
	public void HeadLooksFollowItsEvents()
	{
		var head = Head(0, 0, 6);
		var body = new GameObject().transform;
		var looks = Set(head.gameObject.AddComponent<BadHeadAnimation>(), ("controller", head), ("body", body), ("sawCollided", new Sprite()));
		looks.rndr = head.gameObject.AddComponent<SpriteRenderer>();
		// One frame lets the animation start first. 14 frames after Detect the head is squashed to
		// (1.1, 0.9, 1), and 14 frames after Miss it is back to one.
		PlayerLoop.Run(1);
		head.info.Detect();
		PlayerLoop.Run(14);
		Assert.Equal(new Vector3(1.1f, 0.9f, 1), head.transform.localScale);
		head.info.Miss();
		PlayerLoop.Run(14);
		Assert.Equal(Vector3.one, head.transform.localScale);
		head.info.Attack();
		Assert.Same(looks.sawCollided, looks.rndr.sprite);
		head.info.ChangeDirection(Direction.Left);
		Assert.Equal(-1, body.localScale.x);
		head.info.ChangeDirection(Direction.None);
		head.info.ChangeDirection(Direction.Right);
		Assert.Equal(1, body.localScale.x);
	}

	static BadHeadForGenerator Placed(float y, float pointX)
	{
		var head = Make("Enemy", Enemy, 0, y).AddComponent<BadHeadForGenerator>();
		head.GetComponent<BadHeadController>().point = new Vector3(pointX, 0, 0);
		(head.groundMask, head.mask) = (1 << Ground, 1 << Player);
		return head;
	}

	[Fact]
	public void GeneratedHeadsFlyAGaussianDistanceShortOfTheWall()
	{
		// The 300-high wall spans x 20 to 21 and y -50 to 250, covering all 100 heads, which are
		// placed every 2 units from y 0 to 198.
		Make("Untagged", Ground, 20.5f, 100, 300);
		var heads = Enumerable.Range(0, 100).Select(i => Placed(2 * i, 1).GetComponent<BadHeadController>()).ToList();
		PlayerLoop.Run(1);
		var flights = heads.Select(h => h.point.x).ToList();
		// Every flight falls between 6 and 19, and at least one is exactly 19, one unit short of
		// the wall face at x 20.
		Assert.All(flights, x => Assert.InRange(x, 6, 19));
		Assert.Contains(19, flights);
		Assert.InRange(heads.Count(h => h.info.detection), 12, 40);
		Assert.All(heads, h => Assert.False(h.GetComponent<BadHeadForGenerator>().enabled));
		// Frames for head 0 to arrive are its distance at 2 units per second and 0.02 per frame,
		// plus one. A flight of 10 gives 251.
		PlayerLoop.Run((int)(flights[0] / 2 / 0.02f) + 1);
		Assert.Equal(flights[0], heads[0].transform.position.x, 1);
	}

	[Fact]
	public void GeneratedHeadsAreDroppedForLittleRoomAnEnemyOrThePlayerAhead()
	{
		Make("Untagged", Ground, 20.5f, 0, 80);
		Make("Untagged", Ground, -20.5f, 0, 80);
		Make("Enemy", Ground, 10, 10);
		Make("Player", Player, -3, 20);
		Make("Player", Player, 3, 30);
		// Head 0 faces the block at x 5, which is made after it, head 1 faces the Enemy-tagged
		// block, and head 2 faces the player at -3. Only head 3 has its player behind it and
		// stays.
		var heads = new[] { Placed(0, 1), Placed(10, 1), Placed(20, -1), Placed(30, -1) };
		Make("Untagged", Ground, 5, 0);
		PlayerLoop.Run(1);
		Assert.Equal(new[] { false, false, false, true }, heads.Select(h => h.gameObject.activeSelf));
	}

	static BadSliderController Slider(float x, float y = 0)
	{
		var slider = Make("Enemy", Enemy, x, y);
		slider.AddComponent<Rigidbody2D>();
		// Acceleration 10 adds 0.2 per 0.02 frame toward a seen player, and dump 0.5 halves the
		// speed per frame when none is seen.
		return Set(slider.AddComponent<BadSliderController>(), ("runAcceleration", 10f), ("dump", 0.5f), ("target", (LayerMask)(1 << Player)));
	}

	[Fact]
	public void SliderChasesThePlayerItSeesCappedAndSlowsDownWithoutOrWhileDown()
	{
		Make("Untagged", Ground, -6.5f, 0, 30);
		Make("Untagged", Ground, 6.5f, 0, 30);
		var player = Make("Player", Player, 3);
		var slider = Slider(0);
		var body = slider.GetComponent<Rigidbody2D>();
		var down = Slider(0, 10).GetComponent<Rigidbody2D>();
		(body.velocity, down.velocity) = (new Vector2(-20, 0), new Vector2(5, 0));
		down.gameObject.SendMessage("OnDown", true);
		var events = Record(slider.info);
		PlayerLoop.Run(1);
		// The -20 start is held down, so one 0.2 step toward the player leaves -5.8. With the
		// player out of sight, -5.8 halves to -2.9.
		Assert.Equal(-5.8f, body.velocity.x, 4);
		player.transform.position = new Vector3(3, 20, 0);
		PlayerLoop.Run(1);
		Assert.Equal(-2.9f, body.velocity.x, 4);
		player.transform.position = new Vector3(-3, 0, 0);
		PlayerLoop.Run(1);
		// With the player now behind it, -2.9 plus a -0.2 step gives -3.1. While down, the other
		// slider stops entirely.
		Assert.Equal(-3.1f, body.velocity.x, 4);
		Assert.Equal(new[] { "detect", "Right", "miss", "None", "detect", "Left" }, events);
		Assert.Equal(0, down.velocity.x);
	}

	[Fact]
	public void SliderLooksFollowItsEvents()
	{
		Make("Untagged", Ground, 6.5f, 0, 4);
		var player = Make("Player", Player, 3);
		var slider = Slider(0);
		var particles = slider.gameObject.AddComponent<ParticleSystem>();
		Set(slider.gameObject.AddComponent<BadSliderAnimation>(), ("controller", slider), ("movePaticle", particles));
		PlayerLoop.Run(15);
		Assert.Equal(new Vector3(0.9f, 1.1f, 1), slider.transform.localScale);
		Assert.True(particles.isPlaying);
		player.SetActive(false);
		PlayerLoop.Run(14);
		Assert.Equal(Vector3.one, slider.transform.localScale);
		Assert.False(particles.isPlaying);
	}

	[Fact]
	public void SliderThatSeesThePlayerAtStartIsDeactivated()
	{
		Make("Player", Player, 3);
		// The sliders at x 0 and 6 share the player's row, one on each side, and are removed. The
		// one at y 10 stays, with its destroyer disabled.
		var sliders = new[] { Slider(0), Slider(6), Slider(0, 10) };
		foreach (var slider in sliders) {
			slider.gameObject.AddComponent<BadSliderDestroyer>().mask = 1 << Player;
		}
		PlayerLoop.Run(1);
		Assert.Equal(new[] { false, false, true }, sliders.Select(s => s.gameObject.activeSelf));
		Assert.False(sliders[2].GetComponent<BadSliderDestroyer>().enabled);
	}

	[Fact]
	public void EnemySoundsPlayOnTheirEventsWhileSoundIsOn()
	{
		var sources = new List<AudioSource>();
		foreach (int sound in new[] { 1, 0 }) {
			PlayerPrefs.SetInt("Sound", sound);
			var enemy = new GameObject().AddComponent<EnemyBehaviour>();
			var attack = enemy.gameObject.AddComponent<AudioSource>();
			var detect = enemy.gameObject.AddComponent<AudioSource>();
			Set(enemy.gameObject.AddComponent<EnemyAudio>(), ("enemyBehaviour", enemy), ("attack", attack), ("detect", detect));
			// One frame lets EnemyAudio start before the events; only the first enemy, built with
			// sound 1, plays.
			PlayerLoop.Run(1);
			enemy.info.Detect();
			enemy.info.Miss();
			enemy.info.Attack();
			sources.AddRange(new[] { attack, detect });
		}
		Assert.Equal(new[] { true, true, false, false }, sources.Select(s => s.isPlaying));
	}
}
