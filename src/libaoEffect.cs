/*
 * Wobbles a UI element about its z axis in two-second cycles. After the first second it eases the
 * angle toward 205 or 155 depending on left, flipping left when the angle passes 200 or drops
 * below 160. At two seconds it snaps back to -180 and restarts the timer.
 */
using UnityEngine;

public class libaoEffect : MonoBehaviour
{
    public RectTransform libao;
    public bool left;
    float time = 0;
    // Start is called before the first frame update
    void Start()
    {
        libao.localEulerAngles = new Vector3(0, 0, -180);
    }

    // Update is called once per frame
    void Update()
    {
        time = time + Time.deltaTime;
        if(time > 1)
        {
            if (left == true)
            {
                libao.localEulerAngles = Vector3.Lerp(libao.localEulerAngles, new Vector3(0, 0, 205), 20 * Time.deltaTime);
            }
            else if (left == false)
            {
                libao.localEulerAngles = Vector3.Lerp(libao.localEulerAngles, new Vector3(0, 0, 155), 20 * Time.deltaTime);
            }
            // localEulerAngles reads back in 0–360, so the -180 set elsewhere is read as 180,
            // inside the 160–200 bounds.
            if (libao.localEulerAngles.z > 200)
            {
                left = false;
            }
            else if (libao.localEulerAngles.z < 160)
            {
                left = true;
            }
            if (time > 2)
            {
                // Timer and angle reset together, so each cycle rests for a second before wobbling
                // again.
                time = 0;
                libao.localEulerAngles = new Vector3(0, 0, -180);
            }
        }
        
        
        
    }
}
