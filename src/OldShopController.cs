/*
 * Older skin shop. On start it caches each button's child Text, reads the coin balance, wires
 * every button to buy or equip its own index, marks owned and equipped skins, and disables skins
 * the player can't afford. PlayerPrefs stores ownership as 1 under each skin's name, the balance
 * under "Total Notes" and the equipped index under "Current Skin". Equipping re-enables the
 * previously equipped button and locks the new one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OldShopController : MonoBehaviour
{
    public int totalCurrentCoins;
    public int[] cost;
    public Button[] buttons;
    public Text[] buttonTexts;
    public Text beatCoins;
    public string skinName;
    
    // Use this for initialization
    void Start ()
    {
        buttonTexts = new Text[buttons.Length];

        for (int i = 0; i < buttons.Length; i++)
        {
            buttonTexts[i] = buttons[i].GetComponentInChildren<Text>();
        }

        // GetInt returns 0 when the key is absent, so a fresh install starts with no coins.
        totalCurrentCoins = PlayerPrefs.GetInt("Total Notes");

        print("Total Notes " + totalCurrentCoins);

        AddButtonEvents();
        ShowBought();
        UpdateUnboughtSkins();
    }
	
	// Update is called once per frame
	void Update ()
    {
        beatCoins.text = "BeatCoins: " + PlayerPrefs.GetInt("Total Notes");
    }

    private void AddButtonEvents()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // Copies the loop variable so each listener captures its own index; a for-loop
            // variable is shared across iterations, so capturing i would give every delegate the
            // final value.
            int closureIndex = i;

            buttons[i].onClick.AddListener(delegate { BuyOrEquipSkin(closureIndex, skinName); });
            
            Debug.Log(buttons[i] + " is " + i);
        }
    }

    private void BuyOrEquipSkin(int whichSkin, string skinName)
    {
        // The passed name is replaced, so the ownership lookup always follows the button index.
        skinName = GetSkinName(whichSkin);

        Debug.Log(skinName);

        if (PlayerPrefs.GetInt(skinName) == 1)
        {
            EquipSkin(whichSkin);
        }

        else
        {
            // BuySkin does not check the balance; affordability depends only on the disabled state
            // that UpdateUnboughtSkins gives the buttons.
            BuySkin(whichSkin, skinName);
            EquipSkin(whichSkin);
        }
    }

    private void BuySkin(int whichSkin, string skinName)
    {
        totalCurrentCoins -= cost[whichSkin];
        PlayerPrefs.SetInt(skinName, 1);
        PlayerPrefs.SetInt("Total Notes", totalCurrentCoins);
        UpdateUnboughtSkins();
    }

    private void EquipSkin(int whichSkin)
    {
        // Reads the old index before overwriting it so that its button can go back to Select; when
        // it equals whichSkin, the last two lines lock that same button again.
        int wasEquipped = PlayerPrefs.GetInt("Current Skin");
        PlayerPrefs.SetInt("Current Skin", whichSkin);
        buttons[wasEquipped].interactable = true;
        buttonTexts[wasEquipped].text = "Select";
        buttons[whichSkin].interactable = false;
        buttonTexts[whichSkin].text = "Selected";
    }

    private string GetSkinName(int whichSkin)
    {
        string skin = string.Empty;

        switch (whichSkin)
        {
            case 0:
                skin = "Alyse";
                break;
            case 1:
                skin = "Alyse Alt Skin";
                break;
            // Indices past 1 map to "DEFAULT", so every extra button shares one ownership key.
            default:
                skin = "DEFAULT";
                break;
        }

        return skin;
    }

    public void ShowBought()
    {
        string skinName = string.Empty;

        // Changes the button text to "Select" if the skin has been bought
        for (int i = 0; i < buttons.Length; i++)
        {
            skinName = GetSkinName(i);

            if (PlayerPrefs.GetInt(skinName) == 1)
            {
                buttonTexts[i].text = "Select";
            }

            // Runs on each iteration but marks the same equipped button every time; with no saved
            // value GetInt returns 0, so index 0 starts as Selected.
            buttonTexts[PlayerPrefs.GetInt("Current Skin")].text = "Selected";
            buttons[PlayerPrefs.GetInt("Current Skin")].interactable = false;
        }
    }
    
    private void UpdateUnboughtSkins()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            skinName = GetSkinName(i);

            // Disables the unbought skins till before the user can afford them
            if (PlayerPrefs.GetInt(skinName) != 1)
            {
                if (totalCurrentCoins < cost[i])
                {
                    buttons[i].interactable = false;
                    Debug.Log(totalCurrentCoins - cost[i]);
                }

                else
                {
                    buttons[i].interactable = true;
                }
            }
        }
    }

    public void BackToMainMenu()
    {
        SceneManager.LoadScene("Level Select");
    }
}
