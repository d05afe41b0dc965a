/*
 * Pulses a RectTransform's width and height every frame. While small is false it shrinks both by
 * 0.05·changespeed per second until the width reaches 150 or less. It then grows them until the
 * width reaches 230, and repeats.
 */
using UnityEngine;
public class TextEffect : MonoBehaviour
{
    public RectTransform text;
    public float changespeed;
    bool small;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        RectTransformChange();
    }
    /// <summary>
    /// Text大小周期变化
    /// </summary>
    public void RectTransformChange()
    {
        // Each branch needs the width inside its own range, so a width of 100 or less with small
        // false, or 231 or more with small true, leaves the text unchanged.
        if(text.sizeDelta.x > 100 && small == false)
        {
            text.sizeDelta -= new Vector2(0.05f, 0.05f) * Time.deltaTime * changespeed;
            if (text.sizeDelta.x <= 150)
            {
                small = true;
            }
        }
        else if(text.sizeDelta.x < 231 && small == true)
        {
            text.sizeDelta += new Vector2(0.05f, 0.05f) * Time.deltaTime * changespeed;
            if (text.sizeDelta.x >= 230)
            {
                small = false;
            }
        }
    }
}
