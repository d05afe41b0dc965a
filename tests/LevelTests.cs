/*
 * Checks level mode: the layers each level builds from the three templates, the level texts and
 * slider, what finishing a level does over later frames, and the best score and coins that a
 * failure records.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    static wuxian Level => Game.Get<wuxian>();

    [Fact]
    public void ALevelStartsAndItsCompletionBuildsTheNext()
    {
        game.Do("click Sceneschange.GameLevelStar");
        game.Do("run 1");
        Assert.False(Lays.gameObject.activeSelf);
        Assert.Equal(20, LiveLayers);
        Assert.Equal("layfather3(Clone)", Lays.layfatherList.Last().name);
        Assert.Equal(("1", "2"), (Level.levelfirsttext.text, Level.levelsecondtext.text));

        // The ball comes down on the final layer, every layer above it passed.
        Ball.boll.transform.position = new Vector3(0.8f, -19.7f, -0.9f);
        // Runs at most 300 frames, until the level number moves on. Level 1's final layer lies at
        // y = -20, just under the ball at -19.7.
        for (int i = 0; i < 300 && Level.levels == 1; i++)
        {
            game.Do("run 1");
        }
        Assert.Equal(("2", "3"), (Level.levelfirsttext.text, Level.levelsecondtext.text));
        Assert.Equal("Level 2", Level.levelstext.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(0.72f, Ball.boll.transform.position.y, 1);
        game.Do("run 60");
        Assert.Equal(30, LiveLayers);
        Assert.InRange(Level.levelstext.anchoredPosition3D.x, 0, 100);
        Assert.True(Level.skybox.GetColor("_EmisColor").r < 0.1f);
        game.Do("run 150");
        // Over the next 150 frames the level title ends at x = 900 and the skybox emission red
        // rises above 0.9.
        Assert.Equal(900, Level.levelstext.anchoredPosition3D.x);
        Assert.True(Level.skybox.GetColor("_EmisColor").r > 0.9f);
    }

    [Theory]
    [InlineData(1, 20)]
    [InlineData(2, 30)]
    [InlineData(5, 70)]
    public void EachLevelBuildsItsLayersAndTheFinalOneBelowThem(int level, int layers)
    {
        int before = Lays.layfatherList.Count;
        Level.Creatlay(level);
        Assert.Equal(layers, Lays.layfatherList.Count - before);
        Assert.Equal("layfather3(Clone)", Lays.layfatherList.Last().name);
        Assert.Equal(-layers, Lays.layfatherList.Last().transform.position.y, 3);
        // Level 1 adds 20 layers, 2 adds 30 and 5 adds 70. The second template is used only above
        // level 4, for example 10 × (5 − 1) = 40 of level 5's 70 layers.
        Assert.Equal(level > 4 ? 10 * (level - 1) : 0, Lays.layfatherList.Skip(before).Count(l => l.name == "layfather2(Clone)"));
    }

    [Fact]
    public void TheSliderShowsTheShareOfTheLevelPassed()
    {
        game.Do("click Sceneschange.GameLevelStar");
        game.Do("run 1");
        Ball.xialuonum = 10;
        game.Do("run 1");
        // With xialuonum at 10, one frame later the slider reads 10 / 19 ≈ 0.526.
        Assert.Equal(10 / 19f, Level.levelslider.value, 3);
    }

    [Fact]
    public void ARedTileInALevelKeepsTheLevelBestAndPaysByTheLevel()
    {
        game.Do("click Sceneschange.GameLevelStar");
        Level.levels = 4;
        Ball.score = 7;
        FailOnRed(out _);
        game.Do("click bollMove.nothanks");
        Assert.True(Ball.score >= 7);
        // The score may rise while the ball falls to the red tile, so the level best is compared
        // with the final score. At level 4 the payout is 6, which gives 506 coins.
        Assert.Equal((Ball.score, 0), (PlayerPrefs.GetInt("guankamaxscore"), PlayerPrefs.GetInt("wuxianmaxscore")));
        Assert.Equal("+6", Ball.demonnumjiesuan.text);
        Assert.Equal(506, PlayerPrefs.GetInt("demonnum"));
    }
}
