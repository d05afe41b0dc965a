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
        return layer.GetComponentsInChildren<BoxCollider>().Select(c => c.gameObject)
            .OrderBy(t => Flat(t.transform.position - Ball.boll.transform.position)).First();
    }

    protected static float Flat(Vector3 v) => new Vector3(v.x, 0, v.z).magnitude;

    // Paints the tile that the ball comes down on red, as the tower builder does, and plays until the ball lands on it.
    protected void FailOnRed(out GameObject tile)
    {
        tile = Lays.layfatherList.Where(l => l != null).Select(TileUnderBall)
            .First(t => t.GetComponent<Collider>().enabled && Flat(t.transform.position - Ball.boll.transform.position) < 0.2f);
        tile.GetComponent<MeshRenderer>().material = Resources.Load<Material>("red");
        for (int i = 0; i < 200 && !Ball.relifefather.activeSelf; i++)
        {
            game.Do("run 1");
        }
    }
}
