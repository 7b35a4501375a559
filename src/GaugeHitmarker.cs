/*
 * Shows the gauge's hit marker only while the gauge is split. Each frame the marker's sprites fade
 * toward clear and its collider is off while fused. While split they fade toward white at alpha
 * 130 of 255, and the marker sits at the player's hit marker x and this object's y with its
 * collider on.
 */
using UnityEngine;

public class GaugeHitmarker : MonoBehaviour
{
    public GameObject hitMarker;
    [SerializeField]
    SpriteRenderer[] hitMarkerSrs;
    GaugeController theGauge;
    PlayerController player;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
        theGauge = FindObjectOfType<GaugeController>();
        hitMarkerSrs = hitMarker.GetComponentsInChildren<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!theGauge.splitPath)
        {
            for(int i = 0; i < hitMarkerSrs.Length; i++)
            {
                // Lerping by deltaTime*3 each frame makes the fade gradual rather than instant.
                hitMarkerSrs[i].color = Color.Lerp(hitMarkerSrs[i].color, Color.clear, Time.deltaTime * 3);
            }
            hitMarker.GetComponent<CircleCollider2D>().enabled = false;
            
        }
        else
        {
            for (int i = 0; i < hitMarkerSrs.Length; i++)
            {
                hitMarkerSrs[i].color = Color.Lerp(hitMarkerSrs[i].color, new Color32(255, 255, 255, 130), Time.deltaTime * 3);
                adjustHitMarkerpos();
            }
            hitMarker.GetComponent<CircleCollider2D>().enabled = true;
        }
        
    }

    void adjustHitMarkerpos()
    {

        hitMarker.transform.position = new Vector2(player.hitMarker.transform.position.x, transform.position.y);
    }
}
