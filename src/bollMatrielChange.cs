/*
 * Runs a skin-selection panel whose toggles unlock in two ways: by the saved high score and by
 * buying two gift boxes. Progress is kept in PlayerPrefs. On start, PifuShouJi turns "maxscore"
 * into a level index and greys every toggle through BollImageRenew. It then re-enables toggles
 * 0..level plus any ranges the gift boxes unlocked, restores the saved selection and draws the
 * collected-count bar. GiftBuyButton stores a pending box code (1 or 2) in "giftbuynum", and
 * GiftBuyConfirm reads that code to unlock the matching range and move the code on to 3, 4 or 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class bollMatrielChange : MonoBehaviour
{
    public GameObject bollChange;
    /// <summary>
    /// Thresholds in ascending order; level becomes the index of the highest one reached. For
    /// example, a max score of 65 passes 10, 20, 40 and 60, so level is 3 and toggles 0..3 unlock.
    /// </summary>
    int[] scorelevel=new int[13] { 10,20,40,60,80,100,120,140,160,180,200,220,240};
    public int level;
    public int bollchoosenum;
    public  GameObject collectnum;
    public GameObject collcttext;
    public GameObject[] bollImage;
    public GameObject[] duihao;
    public AudioSource qiandaoMusic;
    public bollMove bollMove;
    public GameObject giftbutton1;
    public GameObject giftbutton2;
    public GameObject giftbuy;
    public GameObject firstbuy;
    public GameObject secondbuy;
    public bool giftcanbuy;
    int giftbuynum;/////1是禮盒1，2是禮盒2,3第一個禮盒第一次購買,4第2個禮盒第一次購買，5是兩個全買了
    /// <summary>
    /// The values 4, 3 and 7 equal the number of toggles the bought ranges hold (13..16, 17..19, or
    /// both), so they are added straight into the collected count.
    /// </summary>
    int giftbuynum2;//// 4是第一個禮盒購買後, 3是第2個禮盒購買後,7是兩個全買了
   
    // Start is called before the first frame update
    void Start()
    {
        PifuShouJi();
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 皮肤收集
    /// </summary>
    public void PifuShouJi()
    {
        if (PlayerPrefs.HasKey("maxscore") ==true)
        {
            int a = PlayerPrefs.GetInt("maxscore");
            // The loop keeps overwriting level, and because the thresholds ascend it ends on the
            // highest one reached. A score under 10 leaves level at whatever it held before.
            for (int i = 0; i < scorelevel.Length; i++)
            {
                if (a >= scorelevel[i])
                {
                    level = i;
                }
            }
        }
        else
        {
            level = 0;
        }
       
        // The reset must come first, because BollImageCanChoose only enables and whitens; it never
        // greys a toggle again.
        BollImageRenew();
        BollImageCanChoose(0,level);
        if (PlayerPrefs.HasKey("giftbuynum") == true)
        {
            giftbuynum = PlayerPrefs.GetInt("giftbuynum");
            // Codes 1 and 2 only mean a box was offered and not yet confirmed, so they unlock
            // nothing here.
            if (giftbuynum != 2 && giftbuynum != 1)
            {
                if (giftbuynum == 3)
                {
                    giftbuynum2 = 4;
                    BollImageCanChoose(13, 16);
                }
                else if (giftbuynum == 5)
                {
                    // Both boxes are owned, so both gift buttons are hidden and the whole range
                    // 13..19 unlocks.
                    giftbuynum2 = 7;
                    giftbutton1.SetActive(false);
                    giftbutton2.SetActive(false);
                    BollImageCanChoose(13, 19);
                }
                else if (giftbuynum == 4)
                {
                    giftbuynum2 = 3;
                    BollImageCanChoose(17, 19);
                }
            }
            
        }
        BollChooseNum();
        // The +1 counts toggle 0, since level is an index. For example, level 3 with only the
        // first box bought gives 3 + 4 + 1 = 8, shown as 8/20.
        int ds = level + giftbuynum2+1;/////上方应该解锁的皮肤数量,用用户的当前分数，对应上分数在第几区间
        float ss = ds / 20f;
        RectTransform numRect = collectnum.GetComponent<RectTransform>();
        // The width scales linearly to 90 at all 20 skins, so the 8/20 case gives 36.
        numRect.sizeDelta = new Vector2(ss * 90, 100);
        collcttext.GetComponent<Text>().text = ds + "/"+20 ;////20是收集所有皮肤数量
    }

    /// <summary>
    /// 皮肤更替开
    /// </summary>
    public void BollMatrialChangeOn()
    {
        bollChange.SetActive(true);
       
    }
   /// <summary>
   /// 皮肤更替关
   /// </summary>
    public void BollMatrialChangeOff()
    {
        bollChange.SetActive(false);
    }
  /// <summary>
  /// //////静态更新How To Play里的皮肤数量
  /// </summary>
    public void BollMatrialChangeOn2()
    {
        // Recomputes the unlocks first, so a new max score shows up before the panel opens.
        PifuShouJi();
        bollChange.SetActive(true);
    }
    /// <summary>
    /// ////更新全部皮肤都不能选
    /// </summary>
    public void BollImageRenew()
    {
        // Each toggle is switched off and disabled. Its hierarchy is then searched for children
        // named "Checkmark" and "Background", and each of those must carry an Image component.
        for(int i = 0; i < bollImage.Length; i++)
        {
            bollImage[i].GetComponent<Toggle>().isOn = false;
            bollImage[i].GetComponent<Toggle>().enabled = false;
           
            foreach (Transform item in bollImage[i].GetComponentsInChildren<Transform>())
            {
                if (item.name == "Checkmark")
                {
                    item.GetComponent<Image>().enabled = false;
                }
                if (item.name == "Background")
                {
                     item.GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f);
                }
            }
          
            
        }
    }
    /// <summary>
    /// 皮肤选择
    /// </summary>
    public void BollChooseNum()
    {
        // On first run, index 0 is written so that later reads and BollChoose always find a key.
        if (PlayerPrefs.HasKey("bollNum") != true)
        {
            bollchoosenum = 0;
           PlayerPrefs.SetInt("bollNum", bollchoosenum);
        }
        else if (PlayerPrefs.HasKey("bollNum") == true)
        {
            bollchoosenum = PlayerPrefs.GetInt("bollNum");
        }
        // The saved index has to fall inside bollImage.
        bollImage[bollchoosenum].GetComponent<Toggle>().isOn = true;
    }
    /// <summary>
    /// 点击选择
    /// </summary>
    public void BollChoose()
    {
        // If several toggles are on, the highest index wins, because the loop keeps overwriting.
        for (int i=0; i< bollImage.Length; i++)
        {
            if (bollImage[i].GetComponent<Toggle>().isOn)
            {
                bollchoosenum = i;
                PlayerPrefs.SetInt("bollNum", bollchoosenum);///保存当前选中的皮肤
            }
        }
        // Destroy only takes effect at the end of the frame, so the old tagged objects still exist
        // while BollChildrenprefabChange runs below.
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("boll"))
        {
            Destroy(item);////摧毀場景裡上一次皮膚
        }
        bollMove.BollChildrenprefabChange();
    }
    /// <summary>
    /// 礼包购买按钮
    /// </summary>
    public void GiftBuyButton()
    {
        // Hides both box panels first, so only the box chosen below is left showing.
        GiftQuit();
        giftbuy.SetActive(true);
        if ( PlayerPrefs.HasKey("giftbuynum")!= true)//第一次购买礼包
        {
            giftbuy.SetActive(true);
           // With int arguments the upper bound is excluded, so xuanze is 0 or 1. The offered
           // box's pending code is saved right away for GiftBuyConfirm to read.
           int xuanze= Random.Range(0, 2);///随机弹出一个礼盒
            if (xuanze == 0)
            {
                firstbuy.SetActive(true);
                PlayerPrefs.SetInt("giftbuynum", 1);
            }
            else {
                secondbuy.SetActive(true);
                PlayerPrefs.SetInt("giftbuynum", 2);
            }
           
        }
        else if(PlayerPrefs.HasKey("giftbuynum") ==true)//购买过有礼包
        {
            int a = PlayerPrefs.GetInt("giftbuynum");
            if (a == 4)////购買了第2個，還沒購買過第1個
            {
                giftbuy.SetActive(true);
                firstbuy.SetActive(true);
            }
            else if (a == 3)//購買了第1個，還沒購買過第2個
            {
                giftbuy.SetActive(true);
                secondbuy.SetActive(true);
            }
            else
            {
                // Any other stored code (1, 2 or 5) is replaced by a fresh random offer and its
                // pending code.
                int xuanze = Random.Range(0, 2);///随机弹出一个礼盒
                if (xuanze == 0)
                {
                    firstbuy.SetActive(true);
                    PlayerPrefs.SetInt("giftbuynum", 1);
                    
                }
                else
                {
                    secondbuy.SetActive(true);
                    PlayerPrefs.SetInt("giftbuynum", 2);
                    
                }
            } 
        }
    }
    /// <summary>
    /// 礼包购买确认按钮
    /// </summary>
    public void GiftBuyConfirm()
    {
        // Reads the code written by GiftBuyButton or by an earlier confirm. Every branch also
        // needs giftcanbuy to be true; otherwise nothing changes.
        int a = PlayerPrefs.GetInt("giftbuynum");
        if (a == 4 && giftcanbuy==true)///已经购买过第2个，现在购买的是第1个
        {
            qiandaoMusic.Play();
            // Marks 0..3 belong to the first box's four skins, and marks 4..6 in the later
            // branches to the second box's three.
            for (int i = 0; i < 4; i++)
            {
                duihao[i].SetActive(true);
            }
            PlayerPrefs.SetInt("giftbuynum", 5);/////此时已经买过两个礼物
            BollImageCanChoose(13, 16);////解锁四个皮肤
            giftbuy.SetActive(false);
            giftbutton1.SetActive(false);
            giftbutton2.SetActive(false);
            // This is level + 1 + 4 + 3, which counts both boxes. For example, level 3 gives
            // 11/20.
            int ds = level+8;/////上方应该解锁的皮肤数量,用用户的当前分数，对应上分数在第几区间
            
            collcttext.GetComponent<Text>().text = ds + "/" + 20;////20是收集所有皮肤数量
            float ss = ds / 20f;
            RectTransform numRect = collectnum.GetComponent<RectTransform>();
            numRect.sizeDelta = new Vector2(ss * 90, 10);
        }
        else if (a == 3 && giftcanbuy == true)////已经购买过第1个，现在购买的是第2个
        {
            qiandaoMusic.Play();
            for (int i = 4; i < 7; i++)
            {
                duihao[i].SetActive(true);
            }
            PlayerPrefs.SetInt("giftbuynum", 5);//此时已经买过两个礼物
            BollImageCanChoose(17, 19);////解锁3个皮肤
            giftbuy.SetActive(false);
            giftbutton1.SetActive(false);
            giftbutton2.SetActive(false);
            int ds = level + 8;/////上方应该解锁的皮肤数量,用用户的当前分数，对应上分数在第几区间

            collcttext.GetComponent<Text>().text = ds + "/" + 20;////20是收集所有皮肤数量
            float ss = ds / 20f;
            RectTransform numRect = collectnum.GetComponent<RectTransform>();
            numRect.sizeDelta = new Vector2(ss * 90, 10);
        }
        else if (a ==1 && giftcanbuy == true)/////购买的是第1个礼包/////只适合第一次购买
        {
            qiandaoMusic.Play();
            for (int i = 0; i < 4; i++)
            {
                duihao[i].SetActive(true);
            }
            PlayerPrefs.SetInt("giftbuynum", 3);////没买第二个礼物但是买过第1个礼物
            BollImageCanChoose(13,16 );////解锁四个皮肤
            giftbuy.SetActive(false);
            // This is level + 1 for the score skins plus the first box's four.
            int ds = level + 5;/////上方应该解锁的皮肤数量,用用户的当前分数，对应上分数在第几区间
           
            collcttext.GetComponent<Text>().text = ds + "/" + 20 ;////20是收集所有皮肤数量
            float ss = ds / 20f;
            RectTransform numRect = collectnum.GetComponent<RectTransform>();
            numRect.sizeDelta = new Vector2(ss * 90, 10);
        }
        else if(a==2&& giftcanbuy == true)////购买的是第2个礼包
        {
            qiandaoMusic.Play();
            for (int i = 4; i < 7; i++)
            {
                duihao[i].SetActive(true);
            }
            PlayerPrefs.SetInt("giftbuynum", 4);////没买第1个礼物但是买过第2个礼物
            BollImageCanChoose(17, 19);////解锁3个皮肤
            giftbuy.SetActive(false);
            // This is level + 1 for the score skins plus the second box's three.
            int ds = level + 4;/////上方应该解锁的皮肤数量,用用户的当前分数，对应上分数在第几区间
            
            collcttext.GetComponent<Text>().text = ds + "/" + 20 ;////20是收集所有皮肤数量
            float ss = ds / 20f;
            RectTransform numRect = collectnum.GetComponent<RectTransform>();
            numRect.sizeDelta = new Vector2(ss * 90, 10);
        }
    }
    /// <summary>
    /// 礼包购买退出按钮
    /// </summary>
    public void GiftQuit()
    {
        // Closes the offer panel and both box views together.
        giftbuy.SetActive(false);
        firstbuy.SetActive(false);
        secondbuy.SetActive(false);
    }

    /// <summary>
    /// 皮肤可用个数更新
    /// </summary>
    public  void BollImageCanChoose(int i,int k)
    {
        // The range is inclusive, so (13, 16) enables four toggles. It whitens the background and
        // shows the checkmark, undoing BollImageRenew for those indices.
        for (int j = i; j<=k; j++)
        {
            bollImage[j].GetComponent<Toggle>().enabled = true;
            foreach (Transform item in bollImage[j].GetComponentsInChildren<Transform>())
            {
                if (item.name == "Checkmark")
                {
                    item.GetComponent<Image>().enabled = true;
                }
                if (item.name == "Background")
                {
                    item.GetComponent<Image>().color = Color.white;
                }
            }
        }
       
    }

}
