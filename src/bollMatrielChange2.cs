/*
 * Runs a skin panel where skins are unlocked by spending a "demonnum" balance. Each skin's state
 * is a PlayerPrefs int keyed by its name in bollMove.bollprefabname, and 1 means unlocked. Index i
 * of that array lines up with bollImage and bollimageAray. Start greys all toggles, re-enables the
 * ones flagged 1 while counting them into AlreadyOpennum, then restores the saved "bollNum"
 * selection. RandomOpenBoll spends 100 to unlock a random locked name, and the DemonAdd methods
 * top up the balance shown in bollMove's text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class bollMatrielChange2 : MonoBehaviour
{
    public GameObject bollChange;
    public int level;
    public int bollchoosenum;
 
    public GameObject[] bollImage;
    public AudioSource qiandaoMusic;
    public bollMove bollMove;
    /// <summary>
    /// Counts the unlocked skins; once it passes 19, the unlock and buy buttons are hidden.
    /// </summary>
    int AlreadyOpennum;
    public GameObject jiesuobutton;
    public GameObject jiesuoquren;
    public Image jiesuobollimage;
    public Text jiesuobollname;
    public Sprite[] bollimageAray;
    public GameObject BuyDemon;
    public GameObject DemonBuyButton;
    public GameObject youNeedDemonText;

    void Start()
    {
        BollImageRenew();
        BollImageOpen();
        BollChooseNum();
    }
    void Update()
    {
        
    }
    public void BollImageRenew()
    {
        // Disables and greys every toggle so that BollImageOpen can re-enable only the unlocked
        // ones.
        for (int i = 0; i < bollImage.Length; i++)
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
    public void BollImageOpen()
    {
        BollImageCanChoose(0);
        // Skin 0 is flagged before the scan, so it is always enabled and counted in
        // AlreadyOpennum.
        PlayerPrefs.SetInt(bollMove.bollprefabname[0], 1);
        for (int i = 0; i < bollMove.bollprefabname.Length; i++)
        {
            if (PlayerPrefs.HasKey(bollMove.bollprefabname[i]) == true)
            {
                int a = PlayerPrefs.GetInt(bollMove.bollprefabname[i]);
                // Only the value 1 counts as unlocked; 0 or a missing key leaves the toggle
                // greyed.
                if (a == 1)
                {
                    BollImageCanChoose(i);
                    AlreadyOpennum++;
                }
            }
        }
        if (AlreadyOpennum > 19)
        {
            jiesuobutton.SetActive(false);
            DemonBuyButton.SetActive(false);
        }
    }
    public void BollImageCanChoose(int j)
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
    public void RandomOpenBoll()
    {
        int ss = PlayerPrefs.GetInt("demonnum");
        // At least 100 is required. For example, a balance of 250 drops to 150 after one unlock.
        if (ss > 99)
        {
            if (AlreadyOpennum < 20)
            {
                // Candidates are the names that have no key yet or are stored as 0.
                List<string> strings = new List<string>();
                for (int i = 0; i < bollMove.bollprefabname.Length; i++)
                {
                    if (PlayerPrefs.HasKey(bollMove.bollprefabname[i]) != true)
                    {
                        strings.Add(bollMove.bollprefabname[i]);
                    }
                    else if (PlayerPrefs.HasKey(bollMove.bollprefabname[i]) == true)
                    {
                        int a = PlayerPrefs.GetInt(bollMove.bollprefabname[i]);
                        if (a == 0)
                        {
                            strings.Add(bollMove.bollprefabname[i]);
                        }
                    }
                }
                // Picks one candidate uniformly, since the int overload excludes strings.Count.
                int b = Random.Range(0, strings.Count);
                // Maps the chosen name back to its index to unlock the matching toggle and sprite.
                // If a name repeats in the array, every matching index is unlocked and charged.
                for (int i = 0; i < bollMove.bollprefabname.Length; i++)
                {
                    if (strings[b] == bollMove.bollprefabname[i])
                    {
                        BollImageCanChoose(i);
                        PlayerPrefs.SetInt(strings[b], 1);
                        jiesuobollname.text = bollMove.bollprefabname[i];
                        jiesuobollimage.sprite = bollimageAray[i];
                        jiesuoquren.SetActive(true);
                        ss -= 100;///随机开一次收费100金币
                        PlayerPrefs.SetInt("demonnum", ss);///保存金币消耗后的数量。
                        bollMove.demonnum.text = ss + string.Empty;///显示消耗掉100金币后的数量
                        AlreadyOpennum++;
                    }


                }
            }


        }
        else
        {
            // Without enough balance, a message shows for one second and then CancelNeedDemonText
            // hides it.
            youNeedDemonText.SetActive(true);
            StartCoroutine(CancelNeedDemonText());
        }
        if (AlreadyOpennum > 19)/////如果收集到20个皮肤就隐藏解锁按钮
        {
            jiesuobutton.SetActive(false);
            DemonBuyButton.SetActive(false);
        }
    }
    IEnumerator CancelNeedDemonText()
    {
        yield return new WaitForSeconds(1);
        youNeedDemonText.SetActive(false);
    }
    /// <summary>
    /// Closes the unlock reveal opened by RandomOpenBoll and plays the sound.
    /// </summary>
    public void JiesuoQueren()
    {
        jiesuoquren.SetActive(false);
        qiandaoMusic.Play();
    }
    /// <summary>
    /// 皮肤选择
    /// </summary>
    public void BollChooseNum()
    {
        // Writes index 0 on first run, so the selection always has a stored value.
        if (PlayerPrefs.HasKey("bollNum") != true)
        {
            bollchoosenum = 0;
            PlayerPrefs.SetInt("bollNum", bollchoosenum);
        }
        else if (PlayerPrefs.HasKey("bollNum") == true)
        {
            bollchoosenum = PlayerPrefs.GetInt("bollNum");
        }
        bollImage[bollchoosenum].GetComponent<Toggle>().isOn = true;
    }
    /// <summary>
    /// 点击选择
    /// </summary>
    public void BollChoose()
    {
        // The last toggle found on is saved, and then the old tagged objects are destroyed so
        // bollMove can rebuild.
        for (int i = 0; i < bollImage.Length; i++)
        {
            if (bollImage[i].GetComponent<Toggle>().isOn)
            {
                bollchoosenum = i;
                PlayerPrefs.SetInt("bollNum", bollchoosenum);///保存当前选中的皮肤
            }
        }
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("boll"))
        {
            Destroy(item);////摧毀場景裡上一次皮膚
        }
        bollMove.BollChildrenprefabChange();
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
    public void DemonBuy()
    {
        BuyDemon.SetActive(true);
    }
    public void DemonBuyQuit()
    {
        BuyDemon.SetActive(false);
    }
    public void DemonAdd100()
    {
        // GetInt returns 0 for a missing key, so the first top-up starts from zero. The three
        // DemonAdd methods differ only in the amount added.
        int c = PlayerPrefs.GetInt("demonnum");
        c += 100;
        PlayerPrefs.SetInt("demonnum", c);
        bollMove.demonnum.text = c + string.Empty;
    }
    public void DemonAdd300()
    {
        int c = PlayerPrefs.GetInt("demonnum");
        c += 300;
        PlayerPrefs.SetInt("demonnum", c);
        bollMove.demonnum.text = c + string.Empty;
    }
    public void DemonAdd500()
    {
        int c = PlayerPrefs.GetInt("demonnum");
        c += 500;
        PlayerPrefs.SetInt("demonnum", c);
        bollMove.demonnum.text = c + string.Empty;
    }
}
