using UnityEngine;
using UnityEngine.SceneManagement;

/* This script deals with the UI of the credit screen
 * 
 * - This script returns to the main menu
 * 
 * Parent class: Monobehavior
 * 
 */

public class CreditScreen : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void BackToMainMenu()
    {
        // The scene name must match a scene in the build exactly.
        LoadingScreen.loadingScreen.StartLoading(SceneManager.LoadSceneAsync("Main Menu"), LoadSceneMode.Single);
    }
}
