using UnityEngine;

/// <summary>
/// Only hides its own object; reopening it is left to another script.
/// </summary>
public class Settings : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void DeactivateSettingsScreen()
    {
        gameObject.SetActive(false);
    }
}
