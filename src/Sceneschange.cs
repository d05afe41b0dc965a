/*
 * Drives the start menu and the switch into play. At Start it zeroes the score, saves laycreat's
 * rotation speed and sets it to 0 so the column cannot turn on the menu, hides jiaoxue and the
 * score panel, and lowers the ball audio. Gamestart restores the saved speed and allows pausing.
 * GameLevelStar swaps gamemannerge for gamemannerge2, destroys child layers tagged "lay", then
 * runs Gamestart and bollMove.CubeFly. Escape opens the quit panel before play starts and the
 * pause panel once gamecanpause is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Sceneschange : MonoBehaviour
{
    public GameObject BeginUI;
    public bollMove bollMove;
    public laycreat laycreat;
    public GameObject jiaoxue;
    public GameObject scorefa;
    public GameObject quit;
    /// <summary>
    /// Holds the inspector value of laycreat.anglarSpeed captured in Start, so Gamestart can give
    /// it back after the menu held it at 0.
    /// </summary>
    float anglarspeed;

    public GameObject gamemannerge;
    public GameObject gamemannerge2;

    public GameObject boll;
    public GameObject gaizi;

    private bool gamecanpause = false;
    public GameObject gamepause;
    // Start is called before the first frame update
    void Start()
    {
        bollMove.score = 0;
        anglarspeed = laycreat.anglarSpeed;
        laycreat.anglarSpeed = 0;
        jiaoxue.SetActive(false);
        scorefa.SetActive(false);
        bollMove.bollAudio.volume = 0.2f;
        gamemannerge.SetActive(true);
        gamecanpause = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // gamecanpause stays false from Start until Gamestart or GameLevelStar sets it, so
            // Escape on the menu means quit and Escape during play means pause.
            if (gamecanpause == false)
            {
                quit.SetActive(true);
                BeginUI.SetActive(false);
            }
            else if (gamecanpause == true)
            {
                gamepause.SetActive(true);
                // A timeScale of 0 freezes physics and every Time.deltaTime-driven motion until
                // something sets it back to 1.
                Time.timeScale = 0;
            }
        }
    }
    /// <summary>
    /// 游戏开始
    /// </summary>
    public void Gamestart()
    {
        bollMove.score = 0;
        BeginUI.SetActive(false);
        laycreat.anglarSpeed = anglarspeed;
        jiaoxue.SetActive(true);
        scorefa.SetActive(true);
        bollMove.bollAudio.volume = 1;
        gamecanpause = true;
    }
    /// <summary>
    /// 关卡游戏
    /// </summary>
    public void GameLevelStar()
    {
        gamemannerge.SetActive(false);
        // GetComponentsInChildren also returns this object's own Transform; only objects tagged
        // "lay" are destroyed.
        foreach (Transform child in transform.GetComponentsInChildren<Transform>())
        {
            if (child.gameObject.tag == "lay")
            {
                Destroy(child.gameObject);
            }
        }
        gamemannerge2.SetActive(true);
        Gamestart();
        bollMove.CubeFly();
        gamecanpause = true;
    }
    /// <summary>
    /// 退出游戏
    /// </summary>
    public void Gamequit()
    {
        Application.Quit();
    }
    /// <summary>
    /// Beginscene初始化
    /// </summary>
    public void GameBegin()
    {
        SceneManager.LoadScene("main");
        // Time.timeScale is static and survives a scene load, so it is reset here after a pause
        // may have left it at 0.
        Time.timeScale = 1;
    }

    public void BuYongLe()
    {
        quit.SetActive(false);
        BeginUI.SetActive(true);
    }
}
