using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EnemyTests
{
    [Fact]
    public void EnemyInfoRaisesEachEventOnlyOnARealChangeOrWhenForced()
    {
        var info = new GameObject().AddComponent<EnemyBehaviour>().info;
        var events = new List<string>();
        info.Detect();
        info.Miss();
        info.ChangeDirection(Direction.Left);
        info.Attack();
        info.onDetect += () => events.Add("detect");
        info.onMiss += () => events.Add("miss");
        info.onStateChanged += state => events.Add(state.ToString());
        info.onDirectionChanged += direction => events.Add(direction.ToString());
        info.onAttack += () => events.Add("attack");

        info.Detect(); info.Detect(); info.Detect(true);
        info.Miss(); info.Miss(); info.Miss(true);
        info.ChangeState(EnemyState.Sleeping); info.ChangeState(EnemyState.Dead); info.ChangeState(EnemyState.Dead, true);
        info.ChangeDirection(Direction.Left); info.ChangeDirection(Direction.Right); info.ChangeDirection(Direction.Right, true);
        info.Attack();

        Assert.Equal(new[] { "detect", "detect", "miss", "miss", "Dead", "Dead", "Right", "Right", "attack" }, events);
    }
}
