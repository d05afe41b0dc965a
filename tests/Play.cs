using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example's game afresh: the scene "main", PlayerPrefs in memory, one frame run.
public abstract class Play
{
    protected readonly Game game = new Game();
    protected static bollMove Ball => Game.Get<bollMove>();
    protected static laycreat Lays => Game.Get<laycreat>();
    protected static int LiveLayers => Lays.layfatherList.Count(l => l != null);

    // Drags the tower round, one frame, until the next gap of the layer below is under the ball.
    protected void TurnToGap() => game.Do("drag " + -110 * Game.Below(Ball).IndexOf('.'));

    // The tile of a layer nearest to straight under the ball.
    protected static GameObject TileUnderBall(GameObject layer)
    {
        Vector3 b = Ball.boll.transform.position;
        return layer.GetComponentsInChildren<BoxCollider>().Select(c => c.gameObject)
            .OrderBy(t => (t.transform.position - new Vector3(b.x, t.transform.position.y, b.z)).magnitude).First();
    }
}
