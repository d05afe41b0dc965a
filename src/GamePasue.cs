using UnityEngine;

/// <summary>
/// Pauses by stopping Time.timeScale; anything driven by unscaled time keeps running.
/// </summary>
public class GamePasue : MonoBehaviour
{
    public GameObject pause;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void GamePause()
    {
        pause.SetActive(true);
        Time.timeScale = 0;
    }

    public void GameContinue()
    {
        pause.SetActive(false);
        Time.timeScale = 1;
    }
}
