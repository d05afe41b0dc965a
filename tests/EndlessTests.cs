/*
 * Plays the endless mode by sending command strings to the shared game, then checks the tower,
 * score, panels and PlayerPrefs that the scripts leave. Failures are staged by FailOnRed, which
 * paints the landing tile red and runs frames until the relife panel shows.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EndlessTests : Play
{
    [Fact]
    public void TurningOverAGapPassesALayerAndScoresIt()
    {
        game.Do("click Sceneschange.Gamestart");
        GameObject first = Lays.layfatherList[0];
        Assert.True(Game.Get<Sceneschange>().jiaoxue.activeSelf);
        game.Do("axis 1");
        game.Do("run 2");
        game.Do("axis 0");
        // Two frames at axis 1 turn the tower 44 degrees, 22 a frame, and turning hides the
        // tutorial panel jiaoxue.
        Assert.Equal(44, Lays.zhuzi.transform.localEulerAngles.y, 3);
        Assert.False(Game.Get<Sceneschange>().jiaoxue.activeSelf);
        TurnToGap();
        // Runs at most 100 single frames and stops on the frame the score text leaves "0", so the
        // asserts below see that frame.
        for (int i = 0; i < 100 && Ball.scoretext.text == "0"; i++)
        {
            game.Do("run 1");
        }
        Assert.Equal("1", Ball.scoretext.text);
        Assert.Equal(-0.11f, Ball.gaizi.transform.position.y, 3);
        Assert.Equal("+1", Ball.gaizi.GetComponentsInChildren<TextMesh>().Single().text);
        Assert.All(first.GetComponentsInChildren<MeshRenderer>(), r => Assert.Equal("green (Instance)", r.material.name));
        game.Do("run 110");
        // A destroyed GameObject compares equal to null under Unity's ==, so this shows the first
        // layer was destroyed within the 110 frames.
        Assert.True(first == null);
        Assert.DoesNotContain(first, Lays.layfatherList);
    }

    [Fact]
    public void FewerThanFifteenLayersAddTenBelowThenTheSecondTemplate()
    {
        // Nineteen layers are live at the start. Each batch keeps the first five live ones and
        // destroys the rest, so ten frames later 5 + 10 = 15 are live.
        Assert.Equal(19, LiveLayers);
        for (int batch = 0; batch < 5; batch++)
        {
            foreach (GameObject layer in Lays.layfatherList.Where(l => l != null).Skip(5))
            {
                Object.Destroy(layer);
            }
            game.Do("run 10");
            Assert.Equal(15, LiveLayers);
            string template = batch < 4 ? "layfather(Clone)" : "layfather2(Clone)";
            Assert.All(Lays.layfatherList.Skip(Lays.layfatherList.Count - 10), l => Assert.Equal(template, l.name));
        }
    }

    [Fact]
    public void ARedTileFailsAndKeepsTheBestScoreOfTheMode()
    {
        game.Do("click Sceneschange.Gamestart");
        PlayerPrefs.SetInt("wuxianmaxscore", 50);
        FailOnRed(out GameObject tile);
        Assert.True(Ball.relifefather.activeSelf);
        Assert.Equal(0, Lays.anglarSpeed);
        Assert.False(Ball.scoretext.gameObject.activeSelf);
        Assert.Equal("yellow (Instance)", tile.GetComponent<MeshRenderer>().material.name);
        Assert.Equal(50, PlayerPrefs.GetInt("wuxianmaxscore"));
        Assert.Equal("50", Ball.maxscore1.GetComponent<UnityEngine.UI.Text>().text);

        game.Do("click bollMove.GameRelife");
        Assert.Equal(10, Lays.anglarSpeed);
        Assert.True(Ball.scoretext.gameObject.activeSelf);
        // After relife, 60 beats the stored 50, so this failure writes 60 to the endless best and
        // to maxscore and leaves the level best at 0.
        Ball.score = 60;
        FailOnRed(out _);
        Assert.True(Ball.relifefather.activeSelf);
        Assert.Equal(60, PlayerPrefs.GetInt("wuxianmaxscore"));
        Assert.Equal(60, PlayerPrefs.GetInt("maxscore"));
        Assert.Equal(0, PlayerPrefs.GetInt("guankamaxscore"));
        Assert.Equal("60", Ball.score3.GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void GameOverPaysOneForEveryTwentyLayersPassed()
    {
        game.Do("click Sceneschange.Gamestart");
        // Sets the private xialuonum2 to 45 by reflection. The payout shown is 45 / 20 = 2 in
        // integer division, which takes the 500 starting coins to 502.
        typeof(bollMove).GetField("xialuonum2", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Ball, 45);
        FailOnRed(out _);
        game.Do("click bollMove.nothanks");
        Assert.True(Ball.gameover.activeSelf);
        Assert.Equal("+2", Ball.demonnumjiesuan.text);
        Assert.Equal(502, PlayerPrefs.GetInt("demonnum"));
    }

    [Fact]
    public void SeveralLayersInARowAddComboPointsAndBreakTheLayerHit()
    {
        game.Do("click Sceneschange.Gamestart");
        GameObject first = Lays.layfatherList[0], fourth = Lays.layfatherList[3];
        // Drags by -225 at a time until the tiles under the ball on the first and fourth layers
        // both lie within 0.2 of it horizontally.
        while (Flat(TileUnderBall(first).transform.position - Ball.boll.transform.position) > 0.2f
            || Flat(TileUnderBall(fourth).transform.position - Ball.boll.transform.position) > 0.2f)
        {
            game.Do("drag -225");
        }
        game.Do("run 60");
        foreach (GameObject layer in Lays.layfatherList.Take(3))
        {
            // With the tiles under the ball gone from the first three layers, the ball falls
            // through three layers in a row.
            Object.Destroy(TileUnderBall(layer));
        }
        for (int i = 0; i < 300 && Ball.score < 3; i++)
        {
            game.Do("run 1");
        }
        game.Do("run 10");
        // The three layers score 3 and the run adds 2, and the fourth layer, where the ball lands,
        // turns green.
        Assert.Equal(3 + 2, Ball.score);
        Assert.All(fourth.GetComponentsInChildren<MeshRenderer>(), r => Assert.Equal("green (Instance)", r.material.name));
    }
}
