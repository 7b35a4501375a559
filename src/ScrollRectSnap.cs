/*
 * Snaps a horizontal scroll panel to the entry nearest a marker. Each frame it measures every
 * entry's world x distance to the snap position and picks the closest. While not dragging, it
 * eases the panel toward that entry's offset; StartDrag and EndDrag toggle the easing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectSnap : MonoBehaviour
{
    public RectTransform panel;
    public RectTransform snapPosition;
    bool dragging = false;

    public GameObject[] entries;
    float[] buttonDistFromSnapPos;
    int buttonDistance;
    int closestButton;

	// Use this for initialization
	void Start ()
    {
        buttonDistFromSnapPos = new float[entries.Length];
        // Spacing comes from the first two entries, so at least two evenly spaced entries are
        // required; e.g. entries at x 0 and 300 give 300, and entry 2 then snaps the panel to
        // -600.
        buttonDistance = (int)Mathf.Abs(entries[1].GetComponent<RectTransform>().anchoredPosition.x -
            entries[0].GetComponent<RectTransform>().anchoredPosition.x);

        print(buttonDistance);
	}
	
	// Update is called once per frame
	void Update ()
    {
        for (int i = 0; i < entries.Length; i++)
        {
            buttonDistFromSnapPos[i] = Mathf.Abs(snapPosition.transform.position.x - entries[i].transform.position.x);
        }

        float minButtonDist = Mathf.Min(buttonDistFromSnapPos);

        for (int i = 0; i < entries.Length; i++)
        {
            if (minButtonDist == buttonDistFromSnapPos[i])
            {
                closestButton = i;
            }
        }

        if (!dragging)
        {
            SnapToClosestButton(closestButton * -buttonDistance);
        }
	}

    private void SnapToClosestButton(int position)
    {
        float xCoord = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 15f);
        Vector2 targetAndCurrentPos = new Vector2(xCoord, panel.anchoredPosition.y);

        panel.anchoredPosition = targetAndCurrentPos;
    }

    public void StartDrag()
    {
        dragging = true;
    }

    public void EndDrag()
    {
        dragging = false;
    }
}
