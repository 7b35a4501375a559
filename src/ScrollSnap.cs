/*
 * Drag-and-snap scroller along one axis. BeginDrag records the pointer in content-local space,
 * Drag moves the content by the pointer's offset from that start times a sensitivity, and EndDrag
 * clears the scrolling flag. Each frame it measures every option's world distance to the snap
 * marker on the chosen axis and stores the nearest index in closestOpt. While not scrolling, it
 * eases the content toward the start position offset by that index times the option spacing.
 * ShopController reads closestOpt and scrolling and also clears scrolling itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollSnap : MonoBehaviour
{
    [SerializeField]
    private bool vertical;
    [SerializeField]
    private RectTransform theScrollRect;

    public RectTransform scrollContent;

    public float scrollContentStartPos;
    public float targetScrollPos;
    public float scrollLerpPos;

    public RectTransform snapPosition;
    public bool scrolling;

    [SerializeField]
    private float scrollSensitivity;

    public RectTransform[] options;
    [SerializeField]
    private float[] optDistFromSnapPos;
    public int optDistance;
    public int closestOpt;

    // Input related
    [SerializeField]
    private Vector2 pointerStartPos;


    // Use this for initialization
    void Start()
    {
        optDistFromSnapPos = new float[options.Length];

        if (vertical)
        {
            scrollContentStartPos = scrollContent.anchoredPosition.y;
            // Spacing comes from options 0 and 1, so at least two evenly spaced options are
            // needed; the value is truncated to int.
            optDistance = (int)Mathf.Abs(options[0].anchoredPosition.y - options[1].anchoredPosition.y);
        }

        else
        {
            scrollContentStartPos = scrollContent.anchoredPosition.x;
            optDistance = (int)Mathf.Abs(options[0].anchoredPosition.x - options[1].anchoredPosition.x);
        }
    }

    // Update is called once per frame
    void Update()
    {
        CheckOptionDistances();
        CheckClosestOption();

        if (!scrolling)
        {
            SnapToClosestOption();
        }
    }

    private void CheckOptionDistances()
    {
        for (int i = 0; i < options.Length; i++)
        {
            if (vertical)
            {
                optDistFromSnapPos[i] = Mathf.Abs(snapPosition.transform.position.y - options[i].transform.position.y);
            }

            else
            {
                optDistFromSnapPos[i] = Mathf.Abs(snapPosition.transform.position.x - options[i].transform.position.x);
            }
        }
    }

    private void CheckClosestOption()
    {
        for (int i = 0; i < options.Length; i++)
        {
            // On ties the last matching index wins; Mathf.Min is recomputed on every iteration.
            if (optDistFromSnapPos[i] == Mathf.Min(optDistFromSnapPos))
            {
                closestOpt = i;
            }
        }
    }

    private void SnapToClosestOption()
    {
        // If scrolling vertically...
        if (vertical)
        {
            // The vertical target adds the offset and the horizontal one subtracts it; e.g. start
            // 0, spacing 200 and closest 2 give 400 vertically and -400 horizontally.
            targetScrollPos = (int)scrollContentStartPos + (closestOpt * optDistance);
            // A factor of 20*deltaTime closes a frame-rate-scaled fraction of the remaining gap
            // each frame, so the motion eases out and never lands exactly on the target.
            scrollLerpPos = Mathf.Lerp(scrollContent.anchoredPosition.y, targetScrollPos, 20f * Time.deltaTime);

            scrollContent.anchoredPosition = new Vector2(scrollContent.anchoredPosition.x, scrollLerpPos);
        }
        // Else, if scrolling horizontally...
        else
        {
            targetScrollPos = (int)scrollContentStartPos - (closestOpt * optDistance);
            scrollLerpPos = Mathf.Lerp(scrollContent.anchoredPosition.x, targetScrollPos, 20f * Time.deltaTime);

            scrollContent.anchoredPosition = new Vector2(scrollLerpPos, scrollContent.anchoredPosition.y);
        }
    }

    public void BeginDrag(BaseEventData data)
    {
        scrolling = true;
        PointerEventData ped = data as PointerEventData;

        pointerStartPos = ped.position;

        // The out parameter overwrites the start with the content-local point; a null camera means
        // the conversion assumes a screen-space overlay canvas.
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(scrollContent, ped.position, null, out pointerStartPos))
        {
            return;
        }
        print("Pointer Start position is " + ped.position);
    }

    public void Drag(BaseEventData data)
    {
        PointerEventData ped = data as PointerEventData;

        Vector2 pointerDraggedPos = ped.position;

        // Drag events whose point can't be mapped onto the content plane are ignored.
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(scrollContent, ped.position, null, out pointerDraggedPos))
        {
            return;
        }

        print("Pointer position is " + pointerDraggedPos);

        Vector2 dragDelta = ((pointerDraggedPos - pointerStartPos) * scrollSensitivity) + scrollContent.anchoredPosition;
        print("Difference is " + (pointerDraggedPos - pointerStartPos));

        // If scrolling vertically...
        if (vertical)
        {
            scrollContent.anchoredPosition = new Vector2(scrollContent.anchoredPosition.x, dragDelta.y);
        }
        // Else, if scrolling horizontally...
        else
        {
            scrollContent.anchoredPosition = new Vector2(dragDelta.x, scrollContent.anchoredPosition.y);
        }
    }

    public void EndDrag()
    {
        scrolling = false;
    }
}
