/*
 * Runs the ball side of the game. Update keeps the lid gaizi about one layer above the ball: when
 * the ball falls further, CubeFly knocks away layers above it, the lid steps down by
 * laycreat.heigh and the camera eases after it. OnCollisionEnter bounces the ball off cube-tagged
 * blocks and scores from the lid's child count. On a "red" block it opens the revive panel, stops
 * the column and stores bests through MaxScore, whose reward nothanks later adds to PlayerPrefs
 * "demonnum". Which of gamemannerge and gamemannerge2 is active chooses the best-score key.
 */
using UnityEngine;
using UnityEngine.UI;
public class bollMove : MonoBehaviour
{
    private float bollHight;//小球的y轴坐标
    private float gaiziHight;//盖子的y轴坐标

    private Transform bollTrans;//小球的Trans
    private Transform gaiziTrans;//盖子的Trans

    private Vector3 cameraTarget = new Vector3(6, 6, 6);//定义摄像机的新位置
    public GameObject boll;
    public GameObject gaizi;
    public Transform camera;
    public laycreat laycreat;
    private Vector3 offset;//偏移量
    private bool move = false;//摄像机运动开关
    private bool canAdd = true;//禁止持续加速
    private float timer;//计时器
    public int score = 0;
    public Text scoretext;

    public AudioSource bollAudio;//小球的音效
    public GameObject gameover;//失败界面
    public GameObject relifefather;//复活界面
    float relifetime = 0;//复活计时器
    private bool canfail = true;//失败后的禁停开关

    private bool scorecanadd = true;//加分开关，判断是不是有绿色块

    public GameObject addone;//加分的显示
    int addnum = 0;//加分的个数
    private float addtime = 0;//加分显示的延迟时间

    float particlesystemtime;

    /// <summary>
    /// Indexed by the PlayerPrefs value bollNum in BollChildrenprefabChange; each name is loaded
    /// from Resources, and effctColor gives the effect color for the same index.
    /// </summary>
    public string[] bollprefabname = new string[] { "黄白球", "网球", "粉白球", "彩球3", "蓝白球", "红球", "2号球", "保龄球", "5号球", "彩球", "4号球", "彩球2", "11号球", "篮球", "红篮球", "粉球", "绿篮球", "彩球4", "高尔夫", "足球" };//给小球中心预制体赋值
    public ParticleSystem[] texiao;//给预制体赋值特效
    public GameObject[] texiao2;//给预制体赋值特效
    private Color[] effctColor = new Color[] { new Color(1, 0.965f, 0.392f), new Color(1, 1, 0.408f), new Color(1, 0.384f, 0.624f), new Color(0.502f, 0.282f, 0.647f), new Color(0.231f, 0.718f, 1), new Color(0.996f, 0.376f, 0.306f), new Color(0.200f, 0.275f, 1), new Color(0.208f, 0.671f, 1), new Color(1, 0.761f, 0.416f), new Color(0.122f, 0.937f, 0.267f), new Color(1, 0.408f, 1), new Color(0.427f, 0.737f, 0.969f), new Color(1, 0.306f, 0.306f), new Color(1, 0.722f, 0.243f), new Color(1, 0.353f, 0.584f), new Color(1, 0.271f, 0.161f), new Color(0.243f, 1, 0.388f), new Color(1, 0.392f, 0.631f), new Color(0.259f, 1, 1), new Color(1, 1, 1) };//设置小球的颜色，一一对应

    public GameObject maxscore1;//死亡后显示的历史最高分
    public GameObject score2;//死亡后显示的分数
    public GameObject score3;//结算界面中的分数
    public int xialuonum = 0;//死亡后下落砖块个数

    public GameObject gamemannerge;//判定当前游戏模式
    public GameObject gamemannerge2;

    public Text guankamaxscore;//记忆的关卡游戏最高分
    public Text wuxianmaxscore;//记忆的无限游戏最高分

    public Text demonnum;//魔方个数
    public Text demonnumjiesuan;//关卡结算界面魔方个数

    /// <summary>
    /// Counts scoring layers knocked away by CubeFly; MaxScore turns it into the reward for the
    /// gamemannerge mode.
    /// </summary>
    private int xialuonum2;
    public wuxian wuxian;
    /// <summary>
    /// Set by MaxScore and paid out by nothanks, so nothanks relies on MaxScore having run at the
    /// fail collision.
    /// </summary>
    int demonreward;
    // Start is called before the first frame update
    void Start()
    {
        bollTrans = boll.GetComponent<Transform>();
        gaiziTrans = gaizi.GetComponent<Transform>();
        gaiziTrans.position = new Vector3(0.8f, -0.11f-laycreat.heigh, -0.9f);
        bollTrans.position = new Vector3(0.8f, -0.28f-laycreat.heigh, -0.9f);
        // The offset is taken after the lid is placed, so the camera keeps this same relative
        // position each time the lid steps down.
        offset = camera.transform.position - gaiziTrans.position;
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run uses the first skin and
        // the first color.
        BollChildrenprefabChange();
        xialuonum = 1;
        GameBeginScore();
        // A first run seeds the stored count with 500.
        if(PlayerPrefs.HasKey("demonnum"))
        {
            demonnum.text = PlayerPrefs.GetInt("demonnum") + "";
        }
        else
        {
            PlayerPrefs.SetInt("demonnum", 500);
            demonnum.text = 500+"";
        }

    }

    private void Update()
    {
        scoretext.text = score + "";
        bollHight = bollTrans.position.y;
        gaiziHight = gaiziTrans.position.y;
        float drop = gaiziHight - bollHight-1;
        // Example: heigh = -2, lid at y 0, ball at y -3.5 gives drop = 2.5 > 2, so the lid steps down
        // one layer.
        if (drop > Mathf.Abs(laycreat.heigh))
        {
            // CubeFly clears layers above the ball; the lid then steps by heigh at most once per
            // frame, so a long fall is caught up over several frames.
            CubeFly();
            gaiziTrans.position += new Vector3(0, laycreat.heigh, 0);
            move = true;
            GameObject popup = GameObject.Instantiate(addone, boll.transform.position, addone.transform.rotation);
            // gaizi's child count includes popups from earlier steps that are still alive for
            // their 0.8 s, so quick successive steps raise both the shown number and the bonus
            // OnCollisionEnter derives from it.
            popup.GetComponent<TextMesh>().text =  "+"+ gaizi.transform.childCount;
            popup.transform.parent = gaizi.transform;
            GameObject.Destroy(popup, 0.8f);
        }
        cameraTarget = gaiziTrans.position + offset;
        if(move)
        {
            camera.transform.position = Vector3.Lerp(camera.transform.position, cameraTarget, Time.deltaTime * 4);
            // Lerp only nears cameraTarget, so this exact match may take many frames; move stays true until
            // Vector3 equality (within Unity's tolerance) holds.
            if (camera.transform.position == cameraTarget)
            {
                move = false;
            }
        }
        // These timers run on scaled time, so they stop while timeScale is 0.
        timer = timer + Time.deltaTime;
        relifetime += Time.deltaTime;
        addtime += Time.deltaTime;
    }
    private void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "cube" || coll.gameObject.tag == "cube3" || coll.gameObject.tag == "cube4")
        {
            Vector3 addF = new Vector3(boll.transform.position.x, coll.gameObject.transform.position.y + 0.3f, boll.transform.position.z);
            canAdd = true;
            // The 0.2 s timer gate stops contacts in quick succession from launching the ball
            // again; each accepted bounce sets a fixed upward speed of 13.
            if (canAdd && timer >= 0.2f)
            {
                boll.GetComponent<Rigidbody>().velocity = new Vector3(0, 13, 0);
                canAdd = false;
                timer = 0;
                bollAudio.Play();
                // Looks up a scene object named "Blue" by name on every bounce; it needs a
                // ParticleSystem component.
                GameObject.Find("Blue").GetComponent<ParticleSystem>().Play();
            }
        }
        // Runs for every collision, whatever the tag. Example: with 5 children on the lid, score
        // rises by 3 per collision.
        addnum = gaizi.transform.childCount;
        if (addnum > 2)
        {
            score = (score + addnum - 2);
        }
        // With more than 3 children and at least 1 s since the last one, CubeDesTroy blasts away
        // the layer the hit object belongs to.
        if(addnum>3 && addtime > 1)
        {
            CubeDesTroy(coll.gameObject);
            addtime = 0;
        }

        // Checks both the shared material's name and the " (Instance)" name Unity gives the copy
        // made when a renderer's material is accessed.
        if (coll.gameObject.GetComponent<MeshRenderer>().material.name == "red (Instance)" || coll.gameObject.GetComponent<MeshRenderer>().material.name == "red")
        {
            relifetime = 0;
            // A cleared canfail blocks a second fail sequence until GameRelife sets it again.
            if(canfail == true)
            {
                relifefather.SetActive(true);
                // The inverted flag freezes the X and Z positions and all rotation, leaving the
                // ball free only along Y.
                boll.GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.FreezePositionY;
                laycreat.anglarSpeed = 0;
                MaxScore();
                bollAudio.volume = 0.2f;
                // GameObject.Find returns only active objects, so an active object named "score"
                // must exist here.
                GameObject.Find("score").SetActive(false);
                canfail = false;
                // Recolouring the hit block yellow changes its material name, so touching it again
                // is no longer a red hit.
                coll.gameObject.GetComponent<MeshRenderer>().material = Resources.Load<Material>("yellow");
                if(coll.transform.tag == "cube2")
                {
                    coll.gameObject.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }

    }
    public void CubeFly()
    {
        foreach (GameObject s in laycreat.layfatherList)
        {

            if (s.gameObject != null)
            {
                // A layer counts as passed once its y is more than 0.1 above the ball.
                if (s.transform.position.y - 0.1f > bollTrans.position.y)
                {
                    foreach (Transform child in s.transform)
                    {
                        child.gameObject.GetComponent<Collider>().enabled = false;
                        // A block already green was knocked away by an earlier call (its layer
                        // lingers in layfatherList for the 2 s delay), so scorecanadd goes false
                        // and the layer scores only once.
                        if (child.gameObject.GetComponent<MeshRenderer>().material.name == "green (Instance)")
                        {
                            scorecanadd = false;
                        }
                        child.gameObject.GetComponent<MeshRenderer>().material = Resources.Load<Material>("green");

                        if (!child.gameObject.GetComponent<Rigidbody>())
                        {
                            child.gameObject.AddComponent<Rigidbody>();
                        }
                        // Flings each block along its own negative x axis at speed 8.
                        child.gameObject.GetComponent<Rigidbody>().velocity = child.right * (-8);
                        GameObject.Destroy(s.gameObject, 2f);



                    }
                    if (scorecanadd)
                    {
                        score += 1;
                        xialuonum += 1;
                        xialuonum2 += 1;
                    }
                    // Reset so the next layer in the list is judged on its own blocks.
                    scorecanadd = true;
                }

            }
        }

    }
    void RigidbodyAdd()
    {
        canAdd = true;
    }
    /// <summary>
    /// 游戏开始时变量初始化
    /// </summary>
    public void GameBeginScore()
    {
        // Shows the stored best of each mode and seeds missing keys with 0, so MaxScore can read
        // them later.
        if (!PlayerPrefs.HasKey("wuxianmaxscore"))
        {
            wuxianmaxscore.text = 0 + "";
            PlayerPrefs.SetInt("wuxianmaxscore", 0);
        }
        else
        {
            if (PlayerPrefs.HasKey("wuxianmaxscore"))
            {
                wuxianmaxscore.text = PlayerPrefs.GetInt("wuxianmaxscore") + "";
            }
        }
        if (!PlayerPrefs.HasKey("guankamaxscore"))
        {
            guankamaxscore.text = 0 + "";
            PlayerPrefs.SetInt("guankamaxscore", 0);
        }
        else
        {
            if (PlayerPrefs.HasKey("guankamaxscore"))
            {
                guankamaxscore.text = PlayerPrefs.GetInt("guankamaxscore") + "";
            }
        }
        if (!PlayerPrefs.HasKey("maxscore"))
        {
            PlayerPrefs.SetInt("maxscore", 0);
        }
    }

    public void MaxScore()
    {
        // Start calls GameBeginScore, which creates "maxscore", so the else branch is the usual
        // path.
        if (!PlayerPrefs.HasKey("maxscore"))
        {
            PlayerPrefs.SetInt("maxscore", score);
            maxscore1.GetComponent<Text>().text = score + "";
            score2.GetComponent<Text>().text = score + "";
            score3.GetComponent<Text>().text = score + "";
            if (gamemannerge.activeSelf == true)
            {
                PlayerPrefs.SetInt("wuxianmaxscore", score);
            }
            if (gamemannerge2.activeSelf == true)
            {
                PlayerPrefs.SetInt("guankamaxscore", score);
            }
        }
        else if (PlayerPrefs.HasKey("maxscore"))
        {
            if (gamemannerge.activeSelf == true)
            {
                // Example: 45 scoring layers give 45/20 = 2 by integer division.
                demonreward = xialuonum2 / 20;
                if (PlayerPrefs.HasKey("wuxianmaxscore"))
                {
                    int gamemannergescore = PlayerPrefs.GetInt("wuxianmaxscore");
                    // Only a strictly higher score replaces the stored best; on a tie or a lower
                    // score the stored best is shown.
                    if (score > gamemannergescore)
                    {
                        // "maxscore" takes the latest new best of whichever mode is active, not
                        // the higher of the two modes.
                        PlayerPrefs.SetInt("maxscore", score);
                        PlayerPrefs.SetInt("wuxianmaxscore", score);
                        maxscore1.GetComponent<Text>().text = score + "";
                        score2.GetComponent<Text>().text = score + "";
                        score3.GetComponent<Text>().text = score + "";
                    }
                    else
                    {
                        maxscore1.GetComponent<Text>().text = gamemannergescore + "";
                        score2.GetComponent<Text>().text = score + "";
                        score3.GetComponent<Text>().text = score + "";
                    }
                }
            }
            if (gamemannerge2.activeSelf == true)
            {
                // Example: levels = 5 gives 5·4/2 = 10.
                demonreward = wuxian.levels*(wuxian.levels-1)/2;
                if (PlayerPrefs.HasKey("guankamaxscore"))
                {
                    int gamemannergescore = PlayerPrefs.GetInt("guankamaxscore");
                    if (score > gamemannergescore)
                    {
                        PlayerPrefs.SetInt("maxscore", score);
                        PlayerPrefs.SetInt("guankamaxscore", score);
                        maxscore1.GetComponent<Text>().text = score + "";
                        score2.GetComponent<Text>().text = score + "";
                        score3.GetComponent<Text>().text = score + "";
                    }
                    else
                    {
                        maxscore1.GetComponent<Text>().text = gamemannergescore + "";
                        score2.GetComponent<Text>().text = score + "";
                        score3.GetComponent<Text>().text = score + "";
                    }
                }
            }
            
        }
    }
    /// <summary>
    /// 小球参数改变
    /// </summary>
    public void BollChildrenprefabChange()
    {
        int bollnum = PlayerPrefs.GetInt("bollNum");
        // bollNum must lie in 0–19 to index bollprefabname.
        GameObject bollskin = GameObject.Instantiate(Resources.Load<GameObject>(bollprefabname[bollnum]));
        bollskin.transform.parent = boll.transform;
        bollskin.transform.localPosition = Vector3.zero;
        // Assigning transform.parent keeps the world scale and so divides the local scale by the
        // ball's; multiplying by the ball's x scale restores the prefab's own local scale for a
        // uniformly scaled ball.
        bollskin.transform.localScale = bollskin.transform.localScale * boll.transform.localScale.x;

        for (int i = 0; i < texiao.Length; i++)
        {
            ParticleSystem.MainModule main = texiao[i].main;
            main.startColor = effctColor[bollnum];
        }
    }
    /// <summary>
    /// 失败界面显示
    /// </summary>
    public void nothanks()
    {
        relifefather.SetActive(false);
        gameover.SetActive(true);
        // Start has already seeded "demonnum", so this reads the running total.
        int demontotal = PlayerPrefs.GetInt("demonnum");
        demonnumjiesuan.text = "+" + demonreward;
        demontotal = demontotal + demonreward;
        demonnum.text = demontotal + "";
        PlayerPrefs.SetInt("demonnum", demontotal);
    }

    public void GameRelife()
    {
        Debug.Log("游戏重开");

        relifefather.SetActive(false);
        scoretext.gameObject.SetActive(true);
        // Resumes rotation at a fixed 10, whatever speed Sceneschange restored in Gamestart.
        laycreat.anglarSpeed = 10;
        gameover.SetActive(false);
        bollAudio.volume = 1;
        canfail = true;
    }
    /// <summary>
    /// 游戏结束砖块下落销毁
    /// </summary>
    /// <param name="gameObject"></param>
    public void CubeDesTroy(GameObject gameObject)
    {
        // Walks the hit object's parent layer, including the parent itself. Blocks tagged "cube"
        // or "cube3" turn green, lose their collider and fly up at 5. Every walked object, the
        // layer included, is destroyed after 2 s.
        foreach (Transform cubeChild in gameObject.transform.parent.gameObject.GetComponentsInChildren<Transform>())
        {
            if (cubeChild.gameObject.tag == "cube" || cubeChild.gameObject.tag == "cube3")
            {
                cubeChild.gameObject.GetComponent<MeshRenderer>().material = Resources.Load<Material>("green");
                cubeChild.gameObject.GetComponent<Collider>().enabled = false;
                if (!cubeChild.gameObject.GetComponent<Rigidbody>())
                {
                    cubeChild.gameObject.AddComponent<Rigidbody>();
                }
                cubeChild.gameObject.GetComponent<Rigidbody>().velocity = cubeChild.up * 5;
            }
            GameObject.Destroy(cubeChild.gameObject, 2f);
        }
    }


}
