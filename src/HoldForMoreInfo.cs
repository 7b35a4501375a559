using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/* This script is for the hold functions in ui, which can be seen in the pause menu, it uses unity's event system pointer down and pointer up to check 
 * whether the player is holding on the mouse click, or player has released.
 * 
 * - after holding the mouse click it will set the text of the pause menu to active from inactive.
 * 
 * Parent class: MonoBehavior, uses event trigger callbacks for click detection.
 * Reference: https://discussions.unity.com/t/detecting-a-long-press-on-a-mobile-button-android/225778/6
 */ 

public class HoldForMoreInfo : MonoBehaviour
{
    [SerializeField] private Toggle toggle;
    [SerializeField] private GameObject info;
    [SerializeField] private float holdTime;
    [SerializeField] private bool isHolding;

    // Start is called before the first frame update
    void Start()
    {
        toggle = gameObject.GetComponent<Toggle>();
        isHolding = false;
        holdTime = 0f;
    }

    // Update is called once per frame
    void Update()
    {

        if (isHolding == true)
        {

            // Hold time is capped at 0.5 seconds, so reaching the cap is exactly the point where
            // the info opens.
            holdTime = Mathf.Min(holdTime + Time.deltaTime, 0.5f);


            if (holdTime >= 0.5f)
            {
                toggle.interactable = false;
                info.gameObject.SetActive(true);
            }

        }

        else
        {
            // Releasing or never pressing hides the info and makes the toggle usable again every
            // frame.
            toggle.interactable = true;
            info.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// This is meant to be hooked to EventTrigger pointer events; it does not implement the pointer
    /// interfaces itself.
    /// </summary>
    public void OnPointerDown(BaseEventData eventData)
    {
        isHolding = true;  
        
    }


    public void OnPointerUp(BaseEventData eventData)
    {
        isHolding = false;
        holdTime = 0f;
        Debug.Log("Released");
    }


}
