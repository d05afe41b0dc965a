/*
 * Checks skin unlocking through the two skin panels: skins opened by the best score, gift packs
 * opened only while a purchase is allowed, and a shop that trades coins for a random skin. Open
 * writes "o" for each enabled toggle and "-" for each disabled one, so index i is skin i.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkinTests : Play
{
    static bollMatrielChange Skins => Game.Get<bollMatrielChange>();
    static bollMatrielChange2 Shop => Game.Get<bollMatrielChange2>();
    static string Open(GameObject[] toggles) => string.Concat(toggles.Select(t => t.GetComponent<Toggle>().enabled ? "o" : "-"));
    static string Counter => Skins.collcttext.GetComponent<Text>().text;

    [Fact]
    public void ABestScoreUnlocksSkinsAndAChosenSkinGoesOnTheBall()
    {
        PlayerPrefs.SetInt("maxscore", 45);
        game.Do("click bollMatrielChange.BollMatrialChangeOn2");
        Assert.True(Skins.bollChange.activeSelf);
        // A best score of 45 opens the first three skins, shown as 3/20 with the collection bar
        // 13.5 wide.
        Assert.Equal("ooo-----------------", Open(Skins.bollImage));
        Assert.Equal("3/20", Counter);
        Assert.Equal(13.5f, Skins.collectnum.GetComponent<RectTransform>().sizeDelta.x, 3);
        Image checkmark = Skins.bollImage[2].GetComponentsInChildren<Image>().First(i => i.name == "Checkmark");
        Assert.True(checkmark.enabled);

        game.Do("toggle bollMatrielChange 5");
        // Toggling the locked sixth skin and then the third stores 2 as the chosen ball and leaves
        // one tagged ball, a clone of that skin.
        game.Do("toggle bollMatrielChange 2");
        Assert.Equal(2, PlayerPrefs.GetInt("bollNum"));
        Assert.Equal(new[] { "粉白球(Clone)" }, GameObject.FindGameObjectsWithTag("boll").Select(g => g.name));
        Assert.Equal(new Color(1, 0.384f, 0.624f), Ball.texiao[0].main.startColor);

        game.Do("click Sceneschange.GameBegin");
        Assert.Equal("粉白球(Clone)", GameObject.FindGameObjectsWithTag("boll").Single().name);
        // The choice survives a restart: the same ball prefab is used and the third toggle is on.
        Assert.True(Skins.bollImage[2].GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void GiftPacksUnlockOnlyWhenBoughtAndTheirButtonsGoOnceBothAre()
    {
        game.Do("click bollMatrielChange.GiftBuyButton");
        bool first = Skins.firstbuy.activeSelf;
        Assert.NotEqual(first, Skins.secondbuy.activeSelf);
        game.Do("click bollMatrielChange.GiftBuyConfirm");
        // Without giftcanbuy, confirming opens nothing beyond the first skin, and the purchase
        // panel stays open.
        Assert.Equal("o-------------------", Open(Skins.bollImage));
        Assert.True(Skins.giftbuy.activeSelf);

        Skins.giftcanbuy = true;
        game.Do("click bollMatrielChange.GiftBuyConfirm");
        // The test reads which pack was offered. The first pack opens skins 13 to 16, giving 5/20
        // and giftbuynum 3. The second opens skins 17 to 19, giving 4/20 and giftbuynum 4.
        Assert.Equal(first ? "o------------oooo---" : "o----------------ooo", Open(Skins.bollImage));
        Assert.Equal(first ? "5/20" : "4/20", Counter);
        Assert.Equal(first ? 3 : 4, PlayerPrefs.GetInt("giftbuynum"));
        Assert.True(Skins.duihao[first ? 0 : 4].activeSelf);

        game.Do("click bollMatrielChange.GiftBuyButton");
        Assert.Equal((!first, first), (Skins.firstbuy.activeSelf, Skins.secondbuy.activeSelf));
        game.Do("click bollMatrielChange.GiftBuyConfirm");
        Assert.Equal("o------------ooooooo", Open(Skins.bollImage));
        // With both packs bought, skins 13 to 19 and the first are open, 1 + 7 = 8 of 20, and both
        // gift buttons stay hidden, also after a restart.
        Assert.Equal("8/20", Counter);
        Assert.False(Skins.giftbutton1.activeSelf || Skins.giftbutton2.activeSelf);

        game.Do("click Sceneschange.GameBegin");
        Assert.Equal("o------------ooooooo", Open(Skins.bollImage));
        Assert.False(Skins.giftbutton1.activeSelf || Skins.giftbutton2.activeSelf);
    }

    [Fact]
    public void TheShopSpendsAHundredOnARandomSkinAndRefusesWithLess()
    {
        Assert.Equal(500, PlayerPrefs.GetInt("demonnum"));
        PlayerPrefs.SetInt("demonnum", 150);
        game.Do("click bollMatrielChange2.RandomOpenBoll");
        // One opening costs 100, so 150 becomes 50. Two skins are now open, and the panel names
        // the last open one.
        Assert.Equal(("50", 50), (Ball.demonnum.text, PlayerPrefs.GetInt("demonnum")));
        Assert.Equal(2, Open(Shop.bollImage).Count(c => c == 'o'));
        int opened = Open(Shop.bollImage).LastIndexOf('o');
        Assert.Equal(Ball.bollprefabname[opened], Shop.jiesuobollname.text);
        Assert.Equal(Ball.bollprefabname[opened], Shop.jiesuobollimage.sprite.name);
        Assert.True(Shop.jiesuoquren.activeSelf);

        game.Do("click bollMatrielChange2.RandomOpenBoll");
        // With only 50 coins, nothing is spent or opened, and the notice shown is hidden again
        // within 50 frames.
        Assert.Equal(50, PlayerPrefs.GetInt("demonnum"));
        Assert.Equal(2, Open(Shop.bollImage).Count(c => c == 'o'));
        Assert.True(Shop.youNeedDemonText.activeSelf);
        game.Do("run 50");
        Assert.False(Shop.youNeedDemonText.activeSelf);
    }
}
