// The host's part: the scene "main", built in code as the engine would load it, every script on its
// object and every field it reads linked. The art is blank: materials, textures and sprites are names.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class MainScene
{
    /// <summary>
    /// Every script added through Add is kept here under its class name, so a later script of the
    /// same class would replace the earlier one; Game.Get and the click and toggle commands look
    /// scripts up by these names.
    /// </summary>
    public static readonly Dictionary<string, MonoBehaviour> Scripts = new Dictionary<string, MonoBehaviour>();

    public static void Build()
    {
        Scripts.Clear();
        // Assets outside the scene: templates under an inactive holder, and what Resources serves.
        GameObject assets = Obj("assets", null, false, false);
        foreach (string name in new[] { "red", "green", "yellow" })
        {
            // Game.Below marks a tile R, G or Y when its material's name starts with one of these
            // words.
            Resources.Add(name, new Material(name));
        }
        // Three layer templates: layfather has the 8 ring tiles tagged "cube", layfather2 adds 2
        // inner "cube2" tiles, and layfather3 has 8 ring tiles tagged "cube4" and no inner ones.
        GameObject layfather = Layer("layfather", assets, "cube", 0);
        GameObject layfather2 = Layer("layfather2", assets, "cube", 2);
        GameObject layfather3 = Layer("layfather3", assets, "cube4", 0);
        GameObject addone = Obj("addone", assets.transform);
        addone.AddComponent<TextMesh>();

        // The world: the tower under the root, the ball, the lid with its particles, the camera.
        GameObject root = Obj("main");
        Sceneschange scenes = Add<Sceneschange>(root);
        // The tower's axis: laycreat and wuxian both get it, and Game.Show prints its Y angle as
        // the tower's turn.
        GameObject zhuzi = Obj("zhuzi", root.transform);
        GameObject camera = Obj("Main Camera");
        camera.transform.position = new Vector3(0, 4, -8);
        GameObject boll = Obj("boll");
        boll.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        boll.AddComponent<Rigidbody>();
        boll.AddComponent<SphereCollider>();
        bollMove move = Add<bollMove>(boll);
        // Game.Do counts each start of this sound during a run as a bounce sound.
        move.bollAudio = boll.AddComponent<AudioSource>();
        // tail is parented after the ball is scaled to 0.4, and setting a parent keeps the world
        // scale of 1, so its localScale becomes 1 / 0.4 = 2.5.
        ParticleSystem tail = Obj("tail", boll.transform).AddComponent<ParticleSystem>();
        GameObject gaizi = Obj("gaizi");
        // Game finds this particle system by the name "Blue" with GameObject.Find, which needs
        // both it and gaizi to be active in the hierarchy.
        ParticleSystem blue = Obj("Blue", gaizi.transform).AddComponent<ParticleSystem>();
        GameObject gamemannerge = Obj("gamemannerge");
        laycreat lays = Add<laycreat>(gamemannerge);
        GameObject gamemannerge2 = Obj("gamemannerge2", null, false, false);
        wuxian levels = Add<wuxian>(gamemannerge2);
        // bollprefabname is read from the script just added, so its initial value gives the skin
        // names; each name gets an object tagged "boll" with a material of that name, added to
        // Resources under the name, and Game.Show takes the ball's first object tagged "boll" as
        // its skin.
        foreach (string skin in move.bollprefabname)
        {
            GameObject s = Obj(skin, assets.transform);
            s.tag = "boll";
            s.AddComponent<MeshRenderer>().material = new Material(skin);
            Resources.Add(skin, s);
        }

        // The UI.
        GameObject canvas = Ui("Canvas", null);
        GamePasue pasue = Add<GamePasue>(canvas);
        bollMatrielChange skins = Add<bollMatrielChange>(canvas);
        bollMatrielChange2 shop = Add<bollMatrielChange2>(canvas);
        AudioSource music = canvas.AddComponent<AudioSource>();
        GameObject beginUI = Ui("BeginUI", canvas);
        Text title = Label("title", beginUI, true);
        // TextEffect is given the title's own RectTransform, starting 230 by 60, and Game.Show
        // prints its width as the title's.
        TextEffect effect = Add<TextEffect>(title.gameObject);
        effect.text = (RectTransform)title.transform;
        effect.text.sizeDelta = new Vector2(230, 60);
        effect.changespeed = 1000;
        GameObject libao = Ui("libao", beginUI);
        // libaoEffect gets its own object's RectTransform; Game.Show prints its Z angle as the
        // gift's.
        Add<libaoEffect>(libao).libao = (RectTransform)libao.transform;
        GameObject pages = Ui("pages", beginUI);
        // The ScrollRect comes before ScrollList on pages; the scroll command sets its
        // horizontalNormalizedPosition between drag events sent to the components on pages.
        pages.AddComponent<ScrollRect>();
        ScrollList list = Add<ScrollList>(pages);
        // Three page toggles, page0 to page2, in one group, the first on at start.
        list.toggles = Toggles(pages, "page", 3);
        list.toggles[0].isOn = true;
        Text demonnum = Label("demonnum", canvas, true);
        GameObject jiaoxue = Ui("jiaoxue", canvas);
        GameObject scorefa = Ui("scorefa", canvas);
        // These panels start hidden, so Game.Show lists none of them until a script shows one.
        GameObject quit = Ui("quit", canvas, false);
        GameObject pause = Ui("pause", canvas, false);
        GameObject relifefather = Ui("relifefather", canvas, false);
        GameObject gameover = Ui("gameover", canvas, false);
        GameObject levelUI = Ui("levelUI", canvas, false);
        GameObject bollChange = Ui("bollChange", canvas, false);
        GameObject bollChange2 = Ui("bollChange2", canvas, false);

        scenes.BeginUI = beginUI;
        scenes.bollMove = move;
        scenes.laycreat = lays;
        scenes.jiaoxue = jiaoxue;
        scenes.scorefa = scorefa;
        scenes.quit = quit;
        scenes.gamemannerge = gamemannerge;
        scenes.gamemannerge2 = gamemannerge2;
        scenes.boll = boll;
        scenes.gaizi = gaizi;
        scenes.gamepause = pause;
        pasue.pause = pause;

        move.boll = boll;
        move.gaizi = gaizi;
        move.camera = camera.transform;
        move.laycreat = lays;
        move.scoretext = Label("score", scorefa, true);
        move.gameover = gameover;
        move.relifefather = relifefather;
        move.addone = addone;
        move.texiao = new[] { blue, tail };
        move.texiao2 = new GameObject[0];
        move.maxscore1 = Label("maxscore1", relifefather, true).gameObject;
        move.score2 = Label("score2", relifefather, true).gameObject;
        move.score3 = Label("score3", gameover, true).gameObject;
        move.gamemannerge = gamemannerge;
        move.gamemannerge2 = gamemannerge2;
        move.wuxianmaxscore = Label("wuxianmaxscore", beginUI, true);
        move.guankamaxscore = Label("guankamaxscore", beginUI, true);
        move.demonnum = demonnum;
        move.demonnumjiesuan = Label("demonnumjiesuan", gameover, true);
        move.wuxian = levels;

        lays.layfather = layfather;
        lays.layfather2 = layfather2;
        lays.anglarSpeed = 10;
        lays.zhuzi = zhuzi;
        lays.heigh = -1;
        lays.bollMove = move;
        lays.jiaoxue = jiaoxue;
        lays.wuxian = levels;

        levels.layfather = layfather;
        levels.layfather2 = layfather2;
        levels.layfather3 = layfather3;
        levels.zhuzi = zhuzi;
        levels.heigh = -1;
        levels.bollMove = move;
        levels.laycreat = lays;
        levels.boll = boll;
        levels.gaizi = gaizi;
        levels.levelUI = levelUI;
        levels.levelfirsttext = Label("levelfirsttext", levelUI, true);
        levels.levelsecondtext = Label("levelsecondtext", levelUI, true);
        levels.levelslider = Ui("levelslider", levelUI).AddComponent<Slider>();
        levels.levelstext = (RectTransform)Label("levelstext", levelUI, true).transform;
        levels.levelstext.anchoredPosition3D = new Vector3(900, 0, 0);
        levels.skybox = new Material("skybox");
        levels.skybox.SetColor("_EmisColor", new Color(1, 1, 1));
        levels.skyboxtexture = new Texture[10];
        for (int i = 0; i < 10; i++)
        {
            levels.skyboxtexture[i] = new Texture("sky" + i);
        }
        levels.skyspeed = 2;
        levels.banmaterial = new Material("ban");

        skins.bollChange = bollChange;
        skins.collectnum = Ui("collectnum", bollChange);
        skins.collcttext = Label("collcttext", bollChange, true).gameObject;
        // Twenty skin toggles, skin0 to skin19, in one group; the script keeps their GameObjects,
        // and the toggle command finds the Toggle on the one at the given index.
        skins.bollImage = Array.ConvertAll(Toggles(bollChange, "skin", 20), t => t.gameObject);
        skins.duihao = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            skins.duihao[i] = Ui("duihao" + i, bollChange, false);
        }
        skins.qiandaoMusic = music;
        skins.bollMove = move;
        skins.giftbutton1 = Ui("giftbutton1", beginUI);
        skins.giftbutton2 = Ui("giftbutton2", bollChange);
        skins.giftbuy = Ui("giftbuy", bollChange, false);
        skins.firstbuy = Ui("firstbuy", skins.giftbuy, false);
        skins.secondbuy = Ui("secondbuy", skins.giftbuy, false);

        shop.bollChange = bollChange2;
        // The shop gets its own 20 toggles with the same names, skin0 to skin19, under
        // bollChange2.
        shop.bollImage = Array.ConvertAll(Toggles(bollChange2, "skin", 20), t => t.gameObject);
        shop.qiandaoMusic = music;
        shop.bollMove = move;
        shop.jiesuobutton = Ui("jiesuobutton", bollChange2);
        shop.jiesuoquren = Ui("jiesuoquren", bollChange2, false);
        shop.jiesuobollimage = Ui("jiesuobollimage", shop.jiesuoquren).AddComponent<Image>();
        shop.jiesuobollname = Label("jiesuobollname", shop.jiesuoquren, true);
        // One sprite per skin name, in the same order as bollprefabname, so index i names the same
        // skin in both arrays.
        shop.bollimageAray = Array.ConvertAll(move.bollprefabname, name => new Sprite(name));
        shop.BuyDemon = Ui("BuyDemon", bollChange2, false);
        shop.DemonBuyButton = Ui("DemonBuyButton", bollChange2);
        shop.youNeedDemonText = Ui("youNeedDemonText", bollChange2, false);
    }

    /// <summary>
    /// Makes a named object, with a RectTransform when ui is set, then parents it and sets its
    /// active flag; the parent setter keeps the world position, angle and scale, so a child of a
    /// moved, turned or scaled parent gets local values that undo them.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool ui = false, bool active = true)
    {
        GameObject g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        g.transform.parent = parent;
        g.SetActive(active);
        return g;
    }

    static GameObject Ui(string name, GameObject parent, bool active = true) => Obj(name, parent?.transform, true, active);

    static Text Label(string name, GameObject parent, bool active) => Ui(name, parent, active).AddComponent<Text>();

    static T Add<T>(GameObject g) where T : MonoBehaviour, new()
    {
        T script = g.AddComponent<T>();
        Scripts[typeof(T).Name] = script;
        return script;
    }

    // Toggles in one group, each with the children "Background" and "Checkmark" that the skin panels read.
    static Toggle[] Toggles(GameObject panel, string name, int count)
    {
        // Each panel passed in gets one ToggleGroup; Build calls this once each for pages,
        // bollChange and bollChange2.
        ToggleGroup group = panel.AddComponent<ToggleGroup>();
        var toggles = new Toggle[count];
        for (int i = 0; i < count; i++)
        {
            GameObject t = Ui(name + i, panel);
            toggles[i] = t.AddComponent<Toggle>();
            toggles[i].group = group;
            Ui("Background", t).AddComponent<Image>();
            Ui("Checkmark", t).AddComponent<Image>();
        }
        return toggles;
    }

    // A layer: 8 tiles in a ring 1.2 from the axis, each a box whose -right points outward, and extra
    // "cube2" tiles nearer the axis, out of the ball's way.
    static GameObject Layer(string name, GameObject holder, string tag, int inner)
    {
        GameObject lay = Obj(name, holder.transform);
        lay.tag = "lay";
        // One material for all tiles of the layer; reading a tile renderer's material later gives
        // that tile its own copy named "tile (Instance)".
        var art = new Material("tile");
        for (int k = 0; k < 8 + inner; k++)
        {
            // Ring tiles sit at k * 45, that is 0 to 315, at radius 1.2; the inner tiles k = 8 and
            // 9 get 22.5 + 1440 = 1462.5 and 1642.5, which are 22.5 and 202.5 after four full
            // turns, so they lie opposite each other, midway between ring tiles, at radius 0.5.
            float yaw = k < 8 ? k * 45 : 22.5f + k * 180, r = k < 8 ? 1.2f : 0.5f;
            GameObject tile = Obj("tile" + k, lay.transform);
            tile.tag = k < 8 ? tag : "cube2";
            tile.transform.localPosition = new Vector3(-r * MathF.Cos(yaw * Mathf.Deg2Rad), 0, r * MathF.Sin(yaw * Mathf.Deg2Rad));
            tile.transform.localEulerAngles = new Vector3(0, yaw, 0);
            tile.transform.localScale = new Vector3(0.6f, 0.2f, 0.8f);
            tile.AddComponent<BoxCollider>();
            tile.AddComponent<MeshRenderer>().material = art;
        }
        return lay;
    }
}
