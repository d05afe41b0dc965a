/*
 * Runs a level-based loop over stacked layers under the "zhuzi" object. Start builds level 1
 * through laycreat and this class's own creation methods. Each frame Update watches
 * laycreat.layfatherList, and when one entry is left it calls NextLevel. NextLevel clears the
 * layers, resets the ball and lid, and rebuilds for the higher level count. It also starts two
 * timed effects that Update steps with shared flags and timers: the level banner slide and a
 * skybox and material tint fade.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public enum ButtonTypes
{
    NotDefined=0,
    Previous,
    Next };

public class wuxian : MonoBehaviour
{
    public GameObject layfather;
    public GameObject layfather2;
    public GameObject layfather3;
    int j;
    public GameObject zhuzi;
    public float heigh;
    public bollMove bollMove;
    public laycreat laycreat;
    public GameObject boll;
    public GameObject gaizi;
    private Vector3 bollfirstposition;
    private Vector3 gaizifirstposition;

    //--------------------------UI
    public GameObject levelUI;
    public Text levelfirsttext;
    public Text levelsecondtext;
    public Slider levelslider;
    public RectTransform levelstext;
    private float levelTime;
    private bool levelcanmove;
    private Vector3 levelfirstvecetor;

    public int levels=1;
    //--------------------------UI

    //-------------------------SkyBox
    public Material skybox;
    public Texture[] skyboxtexture;
    private float skytime;
    private bool skycanchange;
    private bool skytextureischange;
    public float skyspeed;
    private int skynum;
    public Material banmaterial;
    private Color skytint = Color.white;

    /// <summary>
    /// Ten colors, indexed by skynum alongside skyboxtexture; skynum is drawn from 0 to 9, so both
    /// arrays need at least ten entries.
    /// </summary>
    private Color[] bancolor =
    {new Color(0.643f,0.467f,0.975f),new Color(1,0.376f,0.761f),new Color(0.875f,0.51f,0.282f),new Color(0.627f,0.455f,1),new Color(0.478f,0.604f,1),
    new Color(0.984f,0.56f,0.769f),new Color(0.729f,0.521f,0.784f),new Color(0.463f,0.855f,0.835f),new Color(0.514f,0.706f,1),new Color(0.949f,0.459f,0.439f)
    };
    private Color bantint = Color.black;
    //-------------------------SkyBox

public List<GameObject> layfatherList = new List<GameObject>();

    void Start()
    {

        // Saved once here so NextLevel can put the ball and lid back at these spots on every level
        // change.
        bollfirstposition = new Vector3(0.8f, -0.28f-laycreat.heigh, -0.9f);
        gaizifirstposition = new Vector3(0.8f, -0.11f- laycreat.heigh, -0.9f);
        Creatlay(1);
        levelUI.SetActive(true);
        levelfirsttext.text =1+"";
        levelsecondtext.text =2+"";
        levelfirstvecetor = levelstext.position;


        // Called only after the level 1 layers have been created above.
        bollMove.CubeFly();

    }

    // Update is called once per frame
    void Update()
    {
        // The banner digits are written after NextLevel has incremented levels, so level 1 to 2
        // shows "2" and "3".
        if (laycreat.layfatherList.Count == 1)
        {
            NextLevel();
            levelfirsttext.text = levels + "";
            levelsecondtext.text = levels+1+ "";
        }
        laycreat.LayFatherTest();
        
  
        // The denominator grows with the level: level 1 gives 10+10-1 = 19, level 3 gives 39;
        // Creatlay resets xialuonum to 1, so the bar starts at 1/19 on level 1.
        levelslider.value = bollMove.xialuonum / (10f + levels*10f - 1.0f);
        //--------------------------------levelUI
        levelTime += Time.deltaTime;
        if (levelcanmove)
        {
            levelstext.anchoredPosition3D = Vector3.Lerp(levelstext.anchoredPosition3D,
                Vector3.zero, 3 * Time.deltaTime);
            // After two seconds a second Lerp toward x = -1800 runs in the same frame and pulls
            // the banner off to the left.
            if (levelTime>2)
            {
                levelstext.anchoredPosition3D = Vector3.Lerp(levelstext.anchoredPosition3D,
                     new Vector3(-900 * 2, 0, 0), 3 * Time.deltaTime);
            }
            // Once the banner passes x = -900 the slide flag is cleared and the world position
            // saved in Start is restored.
            while (levelstext.anchoredPosition3D.x<-900)
            {
                 levelcanmove = false;
                levelstext.position = levelfirstvecetor;
            }
        }
      
        //--------------------------------levelUI

        //--------------------------------skybox
        skytime += Time.deltaTime;
        // skycanchange is set by NextLevel and cleared by SkyBoxTextureChange after four seconds.
        if (skycanchange)
        {
            SkyBoxTextureChange();
        }
        //--------------------------------skybox
    }

    private void FixedUpdate()
    {
        laycreat.ZhuZiZhuan();
    }

    /// <summary>
    /// Every branch builds the first two parts, then stacks layers upward so the final layer sits
    /// just above the last one. Level 3 gives 20 repeated layers at heights 20 to 39 and the final
    /// one at 40. Level 5 gives 10 layers at 20 to 29, then 40 at 30 to 69, and the final one at 70
    /// (all in units of heigh).
    /// </summary>
    public void Creatlay(int levels)
    {

        if (levels==1)
        {
            laycreat.CreatLayFirst();
            laycreat.CreateLaySecond();
            CreatLayFinal(0);
        }
        else if (levels>1 && levels<=4)
        {
            laycreat.CreatLayFirst();
            laycreat.CreateLaySecond();
            CreateLayReapeat(levels);
            CreatLayFinal((levels-1) * 10);
        }
        else if (levels>4)
        {
            laycreat.CreatLayFirst();
            laycreat.CreateLaySecond();
            CreateLayReapeat(2);
            CreateLayReapeat2(levels);
        }
        bollMove.xialuonum = 1;
      
    }
    /// <summary>
    /// Each layer gets a random 0 to 120 degree turn in 30 degree steps. One of its first eight
    /// children is removed to make a gap. A roll of 4 to 6 turns one more child red and drops it
    /// from the list, so the optional second removal cannot hit it. Random.Range with ints excludes
    /// the upper bound.
    /// </summary>
    public void CreateLayReapeat(int levels)
    {
        for (int i = 0; i < (levels - 1) * 10; i++)
        {
            GameObject zhuzi = GameObject.Find("zhuzi");
            GameObject lay = Instantiate(layfather);
            lay.transform.position = new Vector3(0, (i + 20) * heigh, 0);
            int s = Random.Range(0, 5);
            lay.transform.Rotate(new Vector3(0, s * 30, 0));
            lay.transform.parent = zhuzi.transform;

            List<Transform> cubeList = new List<Transform>();//建立一个存储带有cube组件的对象的数组
            foreach (Transform child in lay.transform)
            {
                cubeList.Add(child);
            }
            j = Random.Range(0, 8);
            Destroy(cubeList[j].gameObject);
            cubeList.RemoveAt(j);

            s = Random.Range(0, 7);
            if (s > 3)
            {
                cubeList[s].gameObject.GetComponent<MeshRenderer>().material = Resources.Load<Material>("red");
                cubeList.RemoveAt(s);
            }
            if (s>levels)
            {
                j = Random.Range(0, 6);
                Destroy(cubeList[j].gameObject);
            }
         
            laycreat.layfatherList.Add(lay);
        }
    }
    /// <summary>
    /// Only children tagged "cube" can be removed or recolored here. d rises with the level, so the
    /// "cube2" children are kept more often at higher levels. At level 5, d is 0, and they survive
    /// only when j is 0, a one-in-seven chance.
    /// </summary>
    public void CreateLayReapeat2(int levels)
    {
        for (int i = 0; i < (10 * (levels-1)); i++)
        {
            GameObject zhuzi = GameObject.Find("zhuzi");
            GameObject lay = Instantiate(layfather2);
            lay.transform.position = new Vector3(0, (i + 30) * heigh, 0);
            int s = Random.Range(0, 5);
            lay.transform.Rotate(new Vector3(0, s * 30, 0));
            lay.transform.parent = zhuzi.transform;

            List<Transform> cubeList = new List<Transform>();//建立一个存储带有cube组件的对象的数组
            foreach (Transform child in lay.transform)
            {
                if (child.transform.tag=="cube")
                {
                    cubeList.Add(child);
                }
            }
            j = Random.Range(0, 7);
            int d = levels-5;
            if (j>d)
            {
                foreach (Transform child in lay.transform) 
                {
                    if (child.transform.tag == "cube2")
                    {
                        Destroy(child.gameObject);
                    }
                }
            }
            Destroy(cubeList[j].gameObject);
            cubeList.RemoveAt(j);

            // A roll of 2 to 5 recolors one cube red; when the roll also exceeds d, another random
            // cube among the first five in the list is destroyed.
            s = Random.Range(0, 6);
            if (s > 1)
            {
                cubeList[s].gameObject.GetComponent<MeshRenderer>().material = Resources.Load<Material>("red");
                cubeList.RemoveAt(s);
            }
            if (s>d)
            {
                cubeList.RemoveAt(s);
                j = Random.Range(0, 5);
                Destroy(cubeList[j].gameObject);
            }
         
            laycreat.layfatherList.Add(lay);
        }
        // Placed at (levels*10 + 20) * heigh, directly above the last layer from the loop, which
        // is at (10*(levels-1) + 29) * heigh.
        CreatLayFinal(levels*10);
    }

    public void NextLevel()
    {   
        // GetComponentsInChildren also returns zhuzi itself, so the tag test limits the
        // destruction to layer objects.
        foreach (Transform child in zhuzi.GetComponentsInChildren<Transform>())
        {
          if (child.gameObject.tag =="lay")//如果带有我指定的标签   
            Destroy(child.gameObject);//摧毁这个物体
        }
        boll.transform.position = bollfirstposition;
        gaizi.transform.position = gaizifirstposition;
        levels++;
        Creatlay(levels);
        // These flags and timers hand control to Update, which drives the banner slide and the sky
        // fade over the next frames.
        levelcanmove = true;
        levelTime = 0;
        levelstext.gameObject.GetComponent<Text>().text = "Level " + levels;
        skycanchange = true;
        skytextureischange = true;
        skytime = 0;
    }

    /// <summary>
    /// Adding this layer to laycreat.layfatherList makes it part of the count that Update checks.
    /// </summary>
    public void CreatLayFinal(int i)
    {
        GameObject zhuzi = GameObject.Find("zhuzi");
        GameObject lay = Instantiate(layfather3);
        lay.transform.position = new Vector3(0, (i+ 20) * heigh, 0);
        laycreat.layfatherList.Add(lay);
        lay.transform.parent = zhuzi.transform;
    }

    /// <summary>
    /// The fade runs on skytime, which NextLevel resets. For the first two seconds the sky emission
    /// goes toward black and the rim colors toward white. After that a new texture is picked once,
    /// and the colors head back to white and to the matching bancolor entry. In a frame where
    /// skytime is exactly 2, neither branch runs.
    /// </summary>
    public void SkyBoxTextureChange()
    {
        if (skytime < 2)
        {
            skytint = Color.Lerp(skytint, Color.black, skyspeed*Time.deltaTime);
            skybox.SetColor("_EmisColor", skytint);
  
            bantint = Color.Lerp(bantint, Color.white, skyspeed * Time.deltaTime);
            banmaterial.SetColor("_RimColor", bantint);
            banmaterial.SetColor("_InnerColor", bantint);
        }
        if (skytime > 2)
        {
            if (skytextureischange)
            {
                SkyTextureChange();
                skytextureischange = false;
            } 
            skytint = Color.Lerp(skytint, Color.white, skyspeed * Time.deltaTime);
            skybox.SetColor("_EmisColor", skytint);
 
            bantint = Color.Lerp(bantint, bancolor[skynum], skyspeed * Time.deltaTime);
            banmaterial.SetColor("_RimColor", bantint);
            banmaterial.SetColor("_InnerColor", bantint);
        }
        if (skytime>4)
        {
            skycanchange = false; 
        }
    }
  public  void SkyTextureChange()
    {
        skynum = Random.Range(0, 10);
        skybox.SetTexture("_MainTex", skyboxtexture[skynum]);
    }
    /// <summary>
    /// Sets the rim colors at once with no fade, and writes bantint so any later Lerp starts from
    /// this color.
    /// </summary>
    public void BanColorChange()
    {
        banmaterial.SetColor("_RimColor", bancolor[skynum]);
        banmaterial.SetColor("_InnerColor", bancolor[skynum]);
        bantint = bancolor[skynum];
    }
}
