/*
 * Drives the menu screens: starting a game from the start menu, pausing and continuing, the escape
 * key in and out of play, restarting the scene, and the snapping page list. Each test checks panel
 * visibility, tower angle and ball position over a number of frames.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    static Sceneschange Menu => Game.Get<Sceneschange>();

    [Fact]
    public void TheMenuStartsAGameThatPausesAndGoesOn()
    {
        game.Do("axis 1");
        game.Do("run 5");
        Assert.True(Menu.BeginUI.activeSelf);
        // Five frames of axis input on the menu leave the tower at 0 degrees.
        Assert.Equal(0, Lays.zhuzi.transform.localEulerAngles.y);
        Assert.False(Menu.jiaoxue.activeSelf || Menu.scorefa.activeSelf);
        Assert.Equal(0.2f, Ball.bollAudio.volume);
        Assert.True(Menu.gamemannerge.activeSelf);

        game.Do("axis 0");
        game.Do("click Sceneschange.Gamestart");
        Assert.False(Menu.BeginUI.activeSelf);
        Assert.True(Menu.jiaoxue.activeSelf && Menu.scorefa.activeSelf);
        // Starting sets the tower speed to 10 and raises the ball sound from 0.2 to full volume.
        Assert.Equal((10f, 1f), (Lays.anglarSpeed, Ball.bollAudio.volume));

        game.Do("click GamePasue.GamePause");
        Vector3 ball = Ball.boll.transform.position;
        game.Do("axis 1");
        game.Do("run 20");
        Assert.True(Menu.gamepause.activeSelf);
        // While paused, 20 frames of held axis input move neither the ball nor the tower.
        Assert.Equal((ball, 0f), (Ball.boll.transform.position, Lays.zhuzi.transform.localEulerAngles.y));

        game.Do("click GamePasue.GameContinue");
        Assert.False(Menu.gamepause.activeSelf);
        Assert.NotEqual(ball, Ball.boll.transform.position);
        // With no run between, 22 degrees is one frame's turn at axis 1, half the 44 that two
        // frames give in EndlessTests.
        Assert.Equal(22, Lays.zhuzi.transform.localEulerAngles.y, 3);
    }

    [Fact]
    public void EscapeAsksToQuitInTheMenuAndPausesInAGame()
    {
        game.Do("esc");
        Assert.True(Menu.quit.activeSelf);
        Assert.False(Menu.BeginUI.activeSelf);
        game.Do("click Sceneschange.BuYongLe");
        Assert.False(Menu.quit.activeSelf);
        Assert.True(Menu.BeginUI.activeSelf);

        game.Do("click Sceneschange.Gamestart");
        game.Do("esc");
        Vector3 ball = Ball.boll.transform.position;
        game.Do("run 20");
        Assert.True(Menu.gamepause.activeSelf);
        Assert.False(Menu.quit.activeSelf);
        // During play, escape pauses instead of asking to quit, and the ball stays put through 20
        // frames.
        Assert.Equal(ball, Ball.boll.transform.position);

        game.Do("click Sceneschange.Gamequit");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void RestartBuildsTheSceneAnewAndKeepsPlayerPrefs()
    {
        game.Do("click Sceneschange.Gamestart");
        game.Do("run 50");
        PlayerPrefs.SetInt("wuxianmaxscore", 30);
        PlayerPrefs.SetInt("demonnum", 700);
        GameObject oldTower = Lays.zhuzi;
        game.Do("click GamePasue.GamePause");
        game.Do("click Sceneschange.GameBegin");
        // Restart destroys the old tower, leaves the time scale at 1 and builds the 19-layer tower
        // anew. The PlayerPrefs set just before it show in the texts.
        Assert.True(oldTower == null);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Menu.BeginUI.activeSelf);
        Assert.Equal(19, LiveLayers);
        Assert.Equal(("0", "30", "700"), (Ball.scoretext.text, Ball.wuxianmaxscore.text, Ball.demonnum.text));
    }

    [Fact]
    public void ThePageListSnapsToTheNearestPageOnlyOnceLetGo()
    {
        ScrollList list = Game.Get<ScrollList>();
        ScrollRect scroll = list.GetComponent<ScrollRect>();
        list.OnBeginDrag(new PointerEventData());
        scroll.horizontalNormalizedPosition = 0.45f;
        game.Do("run 10");
        // While dragging, ten frames leave the position as set.
        Assert.Equal(0.45f, scroll.horizontalNormalizedPosition);
        list.OnEndDrag(new PointerEventData());
        game.Do("run 100");
        // After release, 100 frames bring the position to 0.58 and turn on only the third page's
        // toggle.
        Assert.Equal(0.58f, scroll.horizontalNormalizedPosition, 2);
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(list.toggles, t => t.isOn));
    }
}
