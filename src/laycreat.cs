/*
 * Builds and turns the column of layers. Each layer is a copy of layfather or layfather2, parented
 * to zhuzi at a y that is a multiple of heigh. Random blocks are removed and some are made red,
 * and each layer is appended to layfatherList, which bollMove.CubeFly walks. Start places layers
 * 1–19, and Update adds ten more whenever fewer than 15 remain listed, from layfather for the
 * first four batches and from layfather2 after. FixedUpdate turns zhuzi by keyboard axis or
 * one-finger drag scaled by anglarSpeed, so 0 stops all turning.
 */
using System.Collections.Generic;
using UnityEngine;

public class laycreat : MonoBehaviour//已知父物体的世界坐标给其子物体重新赋随机值，并给所有父物体一个固定角色速度，改变父物体的世界坐标实现所有砖块的下坠
{
    public GameObject layfather;//给层赋值
    public GameObject layfather2;//给层赋值
    /// <summary>
    /// Scratch random index shared by the creation methods.
    /// </summary>
    int j;

    public float anglarSpeed;

    public GameObject zhuzi;
    public float heigh;//设置层与层之间的距离

    /// <summary>
    /// Entries turn null once their layer is destroyed; LayFatherTest removes them each frame
    /// before the count check.
    /// </summary>
    public List<GameObject> layfatherList = new List<GameObject>();//将创建的层放在一个list，方便之后的销毁

    public bollMove bollMove;
    public Transform bollTrans;

    int laycreatnum = 0;//创建次数的记录参数
    public GameObject jiaoxue;
    public wuxian wuxian;//给模式控制板块赋值

    // Start is called before the first frame update
    void Start()
    {
        CreatLayFirst();
        CreateLaySecond();
        // Replaces any inspector value with the object named "boll".
        bollTrans = GameObject.Find("boll").GetComponent<Transform>();
        wuxian.SkyTextureChange();//背景改变
        wuxian.BanColorChange();
        
    }

    // Update is called once per frame
    void Update()
    {
        LayFatherTest();
        // Example: layfatherList dropping to 14 entries triggers one batch of ten layers, placed
        // above every earlier batch.
        if (layfatherList.Count < 15)
        {
            if (laycreatnum <= 3)
            {
                CreateLayReapeat();
                laycreatnum++;
            }
            else
            {
                CreateLayReapeat2();
                laycreatnum++;
            }
        }

    }
    private void FixedUpdate()
    {
        ZhuZiZhuan();
    }
    /// <summary>
    /// 父物体的创建
    /// </summary>
    public void CreatLayFirst()
    {
        for (int i = 1; i < 6; i++)//随机删除某个子物体，并将父物体加入一个list中
        {

            GameObject lay = GameObject.Instantiate(layfather);
            // Layer i sits at i·heigh. These first five lose one block each and get no rotation
            // and no red block.
            lay.transform.position = new Vector3(0, i * heigh, 0);
            lay.transform.parent = zhuzi.transform;
            List<Transform> cubeList = new List<Transform>();
            foreach (Transform child in lay.transform)
            {
                cubeList.Add(child);
            }
            // The integer Range excludes its maximum, giving 0–7, so the prefab needs at least 8
            // children.
            j = Random.Range(0, 8);
            Destroy(cubeList[j].gameObject);
            cubeList.RemoveAt(j);
            layfatherList.Add(lay);
        }
    }
    /// <summary>
    /// 在上一个父物体的位置下创建					一个判定游戏邻近开始时创立的父物体
    /// </summary>
    public void CreateLaySecond()
    {
        for (int i = 0; i < 14; i++)
        {
            GameObject lay = GameObject.Instantiate(layfather);
            lay.transform.position = new Vector3(0, (i + 6) * heigh, 0);
            // p in 0–4 turns the layer by 0, 30, 60, 90 or 120 degrees.
            int p = Random.Range(0, 5);
            lay.transform.Rotate(new Vector3(0, p * 30, 0));
            lay.transform.parent = zhuzi.transform;
            List<Transform> cubeList = new List<Transform>();
            foreach (Transform child in lay.transform)
            {
                cubeList.Add(child);
            }
            j = Random.Range(0, 8);
            Destroy(cubeList[j].gameObject);
            cubeList.RemoveAt(j);
            // p runs 0–6 and only 4–6 makes a block red. RemoveAt(p) runs either way, so the block
            // at p cannot be chosen by the next random destroy.
            p = Random.Range(0, 7);
            if (p > 3)
            {
                cubeList[p].gameObject.GetComponent<MeshRenderer>().material = Resources.Load<Material>("red");
            }
            cubeList.RemoveAt(p);
            j = Random.Range(0, 6);
            Destroy(cubeList[j].gameObject);
            layfatherList.Add(lay);
        }

    }

    /// <summary>
    /// 重复砖块的创建
    /// </summary>
    public void CreateLayReapeat()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject lay = GameObject.Instantiate(layfather);
            // Batch n fills layer indices 20+10n to 29+10n.
            lay.transform.position = new Vector3(0, (i + 20 + laycreatnum * 10) * heigh, 0);
            int p = Random.Range(0, 5);
            lay.transform.Rotate(new Vector3(0, p * 30, 0));
            lay.transform.parent = zhuzi.transform;
            List<Transform> cubeList = new List<Transform>();
            foreach (Transform child in lay.transform)
            {
                cubeList.Add(child);
            }
            j = Random.Range(0, 8);
            Destroy(cubeList[j].gameObject);
            cubeList.RemoveAt(j);
            // p 4–6 makes a block red and shields it; any p of 3 or more also destroys one more
            // block, so p 0–2 leaves a layer missing a single block.
            p = Random.Range(0, 7);
            if (p > 3)
            {
                cubeList[p].gameObject.GetComponent<MeshRenderer>().material = Resources.Load<Material>("red");
                cubeList.RemoveAt(p);
            }
            if (p > 2)
            {
                j = Random.Range(0, 6);
                Destroy(cubeList[j].gameObject);
            }
            layfatherList.Add(lay);
        }
    }
    /// <summary>
    /// 砖块重复创建（第二种情况，用于无障碍砖块）
    /// </summary>
    public void CreateLayReapeat2()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject lay = GameObject.Instantiate(layfather2);
            lay.transform.position = new Vector3(0, (i + 20 + laycreatnum * 10) * heigh, 0);
            int p = Random.Range(0, 5);
            lay.transform.Rotate(new Vector3(0, p * 30, 0));
            lay.transform.parent = zhuzi.transform;
            List<Transform> cubeList = new List<Transform>();
            foreach (Transform child in lay.transform)
            {
                // Only children tagged "cube" are candidates for removal and red, which keeps
                // "cube2" children out of the list.
                if (child.transform.tag == "cube")
                {
                    cubeList.Add(child);
                }
            }
            // j runs 0–6 and also picks the block removed; a value of 5 or 6 first destroys every
            // "cube2" child of the layer.
            j = Random.Range(0, 7);
            if (j > 4)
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
            p = Random.Range(0, 6);
            // Every layer of this kind gets one red block; p of 4 or 5 also shields it and
            // destroys one more block.
            cubeList[p].gameObject.GetComponent<MeshRenderer>().material = Resources.Load<Material>("red");
            if (p > 3)
            {
                cubeList.RemoveAt(p);
                j = Random.Range(0, 5);
                Destroy(cubeList[j].gameObject);
            }

            layfatherList.Add(lay);
        }
    }

    /// <summary>
    /// 销毁游戏运行过程中被销毁的合格棋盘，节省资源
    /// </summary>
    public void LayFatherTest()
    {
        for (int i = 0; i < layfatherList.Count - 1; i++)
        {
            // Unity's equality treats a destroyed object as null, so layers destroyed by CubeFly
            // or CubeDesTroy match here.
            if (layfatherList[i] == null)
            {
                layfatherList.RemoveAt(i);
            }
        }
    }
    /// <summary>
    /// zhuzi
    /// </summary>
    public void ZhuZiZhuan()
    {
        float m = Input.GetAxis("Horizontal");
        // Keyboard turning runs once per FixedUpdate step without deltaTime. Example: axis 1 and
        // speed 10 give 22 degrees a step.
        zhuzi.transform.Rotate(Vector3.up * m * anglarSpeed * 2.2f);
        // jiaoxue is hidden by keyboard input only while turning is enabled, but by any one-finger
        // drag.
        if(m != 0 && anglarSpeed != 0)
        {
            jiaoxue.SetActive(false);
        }
        if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Moved)
        {
            jiaoxue.SetActive(false);
            zhuzi.transform.Rotate(-Vector3.up * anglarSpeed * Input.touches[0].deltaPosition.x * Time.deltaTime);
        }
    }
}
