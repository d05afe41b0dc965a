/*
 * Snaps a horizontal ScrollRect to the nearest of three fixed normalized positions. While a drag
 * is in progress, snapping is off and the content moves freely. When the drag ends, OnEndDrag
 * picks the pageArray entry closest to the current position, stores it as target and turns on the
 * matching toggle. Update then eases the position toward target each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollList : MonoBehaviour, IBeginDragHandler, IEndDragHandler 
{

    ScrollRect scrollRect;
    float[] pageArray = new float[] { 0, 0.3f, 0.58f };
    float target = 0;
    private bool snapping = true;
    public Toggle[] toggles;
    // Start is called before the first frame update
    void Start()
    {
        scrollRect = GetComponent<ScrollRect>();
    }

    // Update is called once per frame
    void Update()
    {
        if(snapping == true)
        {
            // Lerp by deltaTime·4 closes a share of the remaining gap each frame, so the view
            // slows as it nears target.
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, target, Time.deltaTime * 4);
        }
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        snapping = false;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        snapping = true;
        float pos = scrollRect.horizontalNormalizedPosition;
        int index = 0;
        // Example: releasing at 0.4 gives distances 0.4, 0.1 and 0.18, so index 1 wins and the
        // view eases to 0.3.
        float dis = Mathf.Abs(pageArray[index] - pos);
        for(int i = 1; i < pageArray.Length; i++)
        {
            float tempDis = Mathf.Abs(pageArray[i] - pos);
            if(tempDis < dis)
            {
                index = i;
                dis = tempDis;
            }
        }

        target = pageArray[index];
        // toggles needs at least as many entries as pageArray, in the same order.
        toggles[index].isOn = true;
    }

}
