/*
 * Runs the skin shop screen on top of a ScrollSnap carousel. The selected skin follows the
 * carousel's nearest option once scrolling stops, and each change refreshes the name, the buy or
 * select label and its fade-in. PlayerPrefs holds ownership under each skin's name, the balance
 * under "Total Notes" and the equipped index under "Current Skin". Animations are methods added to
 * the shopAnimations multicast delegate, which Update invokes every frame; each removes itself
 * once its lerp nears its target and snaps there. Button handlers only set flags and subscribe
 * animations, while DisableButtons recomputes interactability every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ShopController : MonoBehaviour
{
    [SerializeField]
    private ScrollSnap theScrollRect;
    [SerializeField]
    private Button nextButton;
    [SerializeField]
    private Button previousButton;
    [SerializeField]
    private Button homeButton;
    [SerializeField]
    private Button settingsButton;
    [SerializeField]
    private RectTransform settingsScreenOverlay;
    [SerializeField]
    private bool settingsScreenActive;
    [SerializeField]
    private RectTransform confirmPurchaseWindow;
    [SerializeField]
    private bool confirmPurchaseWindowActive;
    [SerializeField]
    private RectTransform topPanel;
    [SerializeField]
    private RectTransform buyButtonRect;
    /// <summary>
    /// Index from the previous frame; SkinSelection compares against it so that skin info refreshes
    /// only when the selection changes.
    /// </summary>
    [SerializeField]
    private int previousSelectedSkin;
    [SerializeField]
    private int whichSkin;
    [SerializeField]
    private RectTransform[] skins;
    /// <summary>
    /// The displayed balance, counted down by LerpAmountLeft toward currentCoinsAfterSpending,
    /// which is the balance that is saved after purchases.
    /// </summary>
    [SerializeField]
    private int totalCurrentCoins;
    [SerializeField]
    private int currentCoinsAfterSpending;
    [SerializeField]
    private int[] cost;
    [SerializeField]
    private Button buyButton;
    /// <summary>
    /// True when the selected skin is unowned, so the price and coin icon show in place of the
    /// select label.
    /// </summary>
    [SerializeField]
    private bool showBuyText;
    [SerializeField]
    private Text selectButtonText;
    [SerializeField]
    private Text buyButtonText;
    [SerializeField]
    private Image buyButtonIcon;
    [SerializeField]
    private Text beatCoins;
    [SerializeField]
    private Text skinNameDisplay;
    [SerializeField]
    private string skinName;
    /// <summary>
    /// Per-frame animation list; it is null when nothing is subscribed, which Update checks before
    /// invoking it.
    /// </summary>
    private ShopAnimations shopAnimations;

    [SerializeField]
    private AudioSource buttonSound;
    [SerializeField]
    private AudioClip positiveButtonSound;

    public delegate void ShopAnimations();

    // Use this for initialization
    void Start ()
    {
        // Skin 0 is marked owned so the default skin can be selected without buying it.
        if (PlayerPrefs.GetInt("Alyse (Default)") != 1)
        {
            PlayerPrefs.SetInt("Alyse (Default)", 1);
        }

        theScrollRect = FindObjectOfType<ScrollSnap>();
        whichSkin = 0;
        previousSelectedSkin = whichSkin;
        // skins shares the carousel's options array, so its length sets the last index that
        // disables the Next button.
        skins = theScrollRect.options;

        totalCurrentCoins = PlayerPrefs.GetInt("Total Notes");
        currentCoinsAfterSpending = totalCurrentCoins;

        UpdateSkinName();
        UpdateSkinStatus();

        if (showBuyText)
        {
            selectButtonText.color = Color.clear;
        }

        else
        {
            buyButtonIcon.color = Color.clear;
            buyButtonText.color = Color.clear;
        }

        // Places the top panel and buy button off-screen at 115 and -100 so that
        // ShowTopPanelAndButton can slide them in.
        topPanel.anchoredPosition = new Vector2(topPanel.anchoredPosition.x, 115f);
        buyButtonRect.anchoredPosition = new Vector2(buyButtonRect.anchoredPosition.x, -100f);

        ClearSkinInfo();

        // Subscribing here starts the intro slide and the first colour fade on the next Update.
        shopAnimations += ShowTopPanelAndButton;
        shopAnimations += LerpSkinInfoColour;
    }
	
	// Update is called once per frame
	void Update ()
    {
        beatCoins.text = totalCurrentCoins.ToString();

        SkinSelection();

        DisableButtons();

        if (shopAnimations != null)
        {
            shopAnimations();
        }
    }

    private void SkinSelection()
    {
        // While the user drags, the selection holds its last value, so the info changes only after
        // the carousel is released.
        if (!theScrollRect.scrolling)
        {
            whichSkin = theScrollRect.closestOpt;
        }

        if (whichSkin != previousSelectedSkin)
        {
            UpdateSkinName();
            UpdateSkinStatus();

            ClearSkinInfo();

            // A multicast delegate keeps duplicates, so if the previous fade is still running this
            // adds a second copy, and each -= removes one copy.
            shopAnimations += LerpSkinInfoColour;

            previousSelectedSkin = whichSkin;
        }
    }

    private void UpdateSkinName()
    {
        switch (whichSkin)
        {
            case 0:
                skinName = "Alyse (Default)";
                break;
            case 1:
                skinName = "Alyse 2018";
                break;
            case 2:
                skinName = "Rave Alyse";
                break;
            case 3:
                skinName = "Idol Alyse";
                break;
            // Indices beyond 3 share the "DEFAULT" ownership key.
            default:
                skinName = "DEFAULT";
                break;
        }

        skinNameDisplay.text = skinName;

        Debug.Log("This Skin Name is " + skinName);
    }

    private void UpdateSkinStatus()
    {
        if (PlayerPrefs.GetInt(skinName) == 1)
        {
            showBuyText = false;

            // Change the button text if they have the skin equipped.
            if (PlayerPrefs.GetInt("Current Skin") == whichSkin)
            {
                selectButtonText.text = "SELECTED";
            }

            else
            {
                selectButtonText.text = "SELECT";
            }
        }

        // Shows the price of an unbought skin.
        else
        {
            showBuyText = true;
            // cost is indexed by carousel position, so it needs an entry for every option.
            buyButtonText.text = cost[whichSkin].ToString();
        }
    }

    /// <summary>
    /// Hides labels by making them transparent so LerpSkinInfoColour can fade them back; passing
    /// false keeps the name visible when only the button state changes after a buy or equip.
    /// </summary>
    private void ClearSkinInfo(bool changeSkinName = true)
    {
        if (changeSkinName)
        {
            skinNameDisplay.color = Color.clear;
        }

        selectButtonText.color = Color.clear;
        buyButtonIcon.color = Color.clear;
        buyButtonText.color = Color.clear;
    }

    private void BuySkin(int whichSkin, string skinName)
    {
        // Only the target balance drops here, and the shown balance counts down through
        // LerpAmountLeft; the saved value uses currentCoinsAfterSpending, so repeated purchases
        // accumulate.
        currentCoinsAfterSpending -= cost[whichSkin];
        shopAnimations += LerpAmountLeft;

        PlayerPrefs.SetInt(skinName, 1);
        PlayerPrefs.SetInt("Total Notes", currentCoinsAfterSpending);

        ClearSkinInfo(false);
        UpdateSkinStatus();
        shopAnimations += LerpSkinInfoColour;
    }

    private void EquipSkin(int whichSkin)
    {
        PlayerPrefs.SetInt("Current Skin", whichSkin);
        
        ClearSkinInfo(false);
        UpdateSkinStatus();
        shopAnimations += LerpSkinInfoColour;
    }

    private void DisableButtons()
    {
        #region Disable Previous and Next Buttons
        int lastIndex = this.skins.Length - 1;
        previousButton.interactable = this.whichSkin == 0 ? false : true;
        nextButton.interactable = this.whichSkin == lastIndex ? false : true;

        // Checked in order: unowned and unaffordable, already equipped, settings open, confirm
        // window open; any one disables the buy button, otherwise it is enabled. Affordability
        // uses the displayed balance, which lags the saved one while LerpAmountLeft runs.
        if (PlayerPrefs.GetInt(skinName) != 1 && this.totalCurrentCoins < cost[this.whichSkin])
        {
            buyButton.interactable = false;
        }

        else if (PlayerPrefs.GetInt("Current Skin") == this.whichSkin)
        {
            buyButton.interactable = false;
        }

        else if (this.settingsScreenActive)
        {
            buyButton.interactable = false;
        }

        else if (this.confirmPurchaseWindowActive)
        {
            buyButton.interactable = false;
        }

        else
        {
            buyButton.interactable = true;
        }

        #endregion

        #region Disable Up Buttons
        homeButton.interactable = this.confirmPurchaseWindowActive ? false : true;
        settingsButton.interactable = this.confirmPurchaseWindowActive ? false : true;
        #endregion
    }

    #region Button Functionality
    #region Purchase
    public void BuyOrEquipSkin()
    {
        buttonSound.PlayOneShot(positiveButtonSound);

        // An unowned skin opens the confirm window only if affordable, and the purchase waits for
        // ConfirmPurchase; an owned skin is equipped at once.
        if (PlayerPrefs.GetInt(skinName) != 1)
        {
            if (totalCurrentCoins >= cost[whichSkin])
            {
                confirmPurchaseWindowActive = true;
                shopAnimations += LerpConfirmPurchaseWindow;
            }
        }

        else
        {
            EquipSkin(whichSkin);
        }
    }

    public void ConfirmPurchase()
    {
        buttonSound.PlayOneShot(positiveButtonSound);

        // Buys and then equips, so the new skin becomes Current Skin and UpdateSkinStatus shows
        // SELECTED; the window animation is re-added with the flag false, so it shrinks closed.
        BuySkin(whichSkin, skinName);
        EquipSkin(whichSkin);

        confirmPurchaseWindowActive = false;
        shopAnimations += LerpConfirmPurchaseWindow;
    }

    public void CancelPurchase()
    {
        buttonSound.PlayOneShot(positiveButtonSound);

        confirmPurchaseWindowActive = false;
        shopAnimations += LerpConfirmPurchaseWindow;
    }
    #endregion

    public void LoadLevelSelect()
    {
        buttonSound.PlayOneShot(positiveButtonSound);

        shopAnimations += HideTopPanelAndButton;
        LoadingScreen.loadingScreen.StartLoading(SceneManager.LoadSceneAsync("Level Select"), LoadSceneMode.Single);
    }

    public void ShowSettings()
    {
        buttonSound.PlayOneShot(positiveButtonSound);

        settingsScreenActive = true;
        shopAnimations += LerpSettingsScreenOverlay;
    }

    public void CloseSettings()
    {
        buttonSound.PlayOneShot(positiveButtonSound);

        settingsScreenActive = false;
        shopAnimations += LerpSettingsScreenOverlay;
    }

    public void Next()
    {
        buttonSound.PlayOneShot(positiveButtonSound);

        // MoveTowards with a maximum step of 1000 reaches the 350-unit target at once, and
        // clearing scrolling lets ScrollSnap ease to whichever option is now closest; 350 does not
        // depend on ScrollSnap's measured spacing.
        Vector2 nextTarget = new Vector2(theScrollRect.scrollContent.anchoredPosition.x - 350f,
            theScrollRect.scrollContent.anchoredPosition.y);

        theScrollRect.scrollContent.anchoredPosition = Vector2.MoveTowards(theScrollRect.scrollContent.anchoredPosition,
            nextTarget, 1000f);
        theScrollRect.scrolling = false;
    }

    public void Previous()
    {
        buttonSound.PlayOneShot(positiveButtonSound);

        // Mirror of Next, moving 350 units right.
        Vector2 previousTarget = new Vector2(theScrollRect.scrollContent.anchoredPosition.x + 350f,
            theScrollRect.scrollContent.anchoredPosition.y);

        theScrollRect.scrollContent.anchoredPosition = Vector2.MoveTowards(theScrollRect.scrollContent.anchoredPosition,
            previousTarget, 1000f);
        theScrollRect.scrolling = false;
    }
    #endregion

    #region Other Functions
    private void ShowTopPanelAndButton()
    {
        topPanel.anchoredPosition = Vector2.Lerp(topPanel.anchoredPosition,
            new Vector2(topPanel.anchoredPosition.x, -104.5f), 5f * Time.deltaTime);
        buyButtonRect.anchoredPosition = Vector2.Lerp(buyButtonRect.anchoredPosition,
            new Vector2(buyButtonRect.anchoredPosition.x, 81f), 5f * Time.deltaTime);

        // Lerp never lands exactly, so once both are within a few units of -104.5 and 81 they are
        // snapped there and the method unsubscribes itself.
        if (topPanel.anchoredPosition.y < -103f)
        {
            if (buyButtonRect.anchoredPosition.y > 78f)
            {
                topPanel.anchoredPosition = new Vector2(topPanel.anchoredPosition.x, -104.5f);
                buyButtonRect.anchoredPosition = new Vector2(buyButtonRect.anchoredPosition.x, 81f);
                shopAnimations -= ShowTopPanelAndButton;
            }
        }
    }

    private void HideTopPanelAndButton()
    {
        topPanel.anchoredPosition = Vector2.Lerp(topPanel.anchoredPosition,
            new Vector2(topPanel.anchoredPosition.x, 115f), 5f * Time.deltaTime);
        buyButtonRect.anchoredPosition = Vector2.Lerp(buyButtonRect.anchoredPosition,
            new Vector2(buyButtonRect.anchoredPosition.x, -100f), 5f * Time.deltaTime);

        // Starting from -104.5 the top panel is already above -112, so completion in practice
        // waits on the button dropping below -95.
        if (topPanel.anchoredPosition.y > -112f)
        {
            if (buyButtonRect.anchoredPosition.y < -95f)
            {
                topPanel.anchoredPosition = new Vector2(topPanel.anchoredPosition.x, 115f);
                buyButtonRect.anchoredPosition = new Vector2(buyButtonRect.anchoredPosition.x, -100f);
                shopAnimations -= HideTopPanelAndButton;
            }
        }
    }

    private void LerpSkinInfoColour()
    {
        skinNameDisplay.color = Color.Lerp(skinNameDisplay.color, Color.white,
        5f * Time.deltaTime);

        // DisableButtons runs earlier in the same Update, so interactable is current. Enabled
        // labels fade toward white and disabled ones toward a 0.6-alpha grey; the stop thresholds
        // 0.98 and 0.58 sit just under each target alpha because Lerp only approaches it.
        if (showBuyText)
        {
            if (buyButton.interactable)
            {
                buyButtonText.color = Color.Lerp(buyButtonText.color, Color.white,
                    5f * Time.deltaTime);
                buyButtonIcon.color = Color.Lerp(buyButtonIcon.color, Color.white,
                    5f * Time.deltaTime);

                if (buyButtonIcon.color.a > 0.98f)
                {
                    shopAnimations -= LerpSkinInfoColour;
                }
            }

            else
            {
                buyButtonText.color = Color.Lerp(buyButtonText.color, new Color(0.9f, 0.9f, 0.9f, 0.6f),
                    5f * Time.deltaTime);
                buyButtonIcon.color = Color.Lerp(buyButtonIcon.color, new Color(0.9f, 0.9f, 0.9f, 0.6f),
                    5f * Time.deltaTime);

                if (buyButtonIcon.color.a > 0.58f)
                {
                    shopAnimations -= LerpSkinInfoColour;
                }
            }
        }

        else
        {
            if (buyButton.interactable)
            {
                selectButtonText.color = Color.Lerp(selectButtonText.color, Color.white,
                    5f * Time.deltaTime);

                if (selectButtonText.color.a > 0.98f)
                {
                    shopAnimations -= LerpSkinInfoColour;
                }
            }

            else
            {
                selectButtonText.color = Color.Lerp(selectButtonText.color, new Color(0.9f, 0.9f, 0.9f, 0.6f),
                    5f * Time.deltaTime);

                if (selectButtonText.color.a > 0.58f)
                {
                    shopAnimations -= LerpSkinInfoColour;
                }
            }
        }
    }

    private void LerpConfirmPurchaseWindow()
    {
        // The direction is read from confirmPurchaseWindowActive each frame, so toggling the flag
        // mid-animation reverses it; the height grows to 1080 or shrinks to 0 and snaps once
        // within 2.5.
        float sizeY = 0;

        if (confirmPurchaseWindowActive)
        {
            sizeY = Mathf.Lerp(confirmPurchaseWindow.sizeDelta.y, 1080f, 10f * Time.deltaTime);

            if (sizeY > 1077.5f)
            {
                sizeY = 1080f;
                shopAnimations -= LerpConfirmPurchaseWindow;
            }
        }

        else
        {
            sizeY = Mathf.Lerp(confirmPurchaseWindow.sizeDelta.y, 0, 10f * Time.deltaTime);

            if (sizeY < 2.5f)
            {
                sizeY = 0f;
                shopAnimations -= LerpConfirmPurchaseWindow;
            }
        }

        confirmPurchaseWindow.sizeDelta = new Vector2(confirmPurchaseWindow.sizeDelta.x, sizeY);
    }

    private void LerpAmountLeft()
    {
        // The cast truncates each step; e.g. 1000 toward 500 with a factor of 0.08 gives 960.
        // Within 5 of the target it snaps there and unsubscribes.
        totalCurrentCoins = (int)Mathf.Lerp(totalCurrentCoins, currentCoinsAfterSpending, 5f * Time.deltaTime);

        if (totalCurrentCoins - currentCoinsAfterSpending < 5)
        {
            totalCurrentCoins = currentCoinsAfterSpending;
            shopAnimations -= LerpAmountLeft;
        }
    }

    private void LerpSettingsScreenOverlay()
    {
        // Uses the confirm window's grow-to-1080 or shrink-to-0 scheme, driven by
        // settingsScreenActive.
        float sizeY = 0;

        if (settingsScreenActive)
        {
            sizeY = Mathf.Lerp(settingsScreenOverlay.sizeDelta.y, 1080f, 10f * Time.deltaTime);

            if (sizeY > 1077.5f)
            {
                sizeY = 1080f;
                shopAnimations -= LerpSettingsScreenOverlay;
            }
        }

        else
        {
            sizeY = Mathf.Lerp(settingsScreenOverlay.sizeDelta.y, 0, 10f * Time.deltaTime);

            if (sizeY < 2.5f)
            {
                sizeY = 0f;
                shopAnimations -= LerpSettingsScreenOverlay;
            }
        }

        settingsScreenOverlay.sizeDelta = new Vector2(settingsScreenOverlay.sizeDelta.x, sizeY);
    }
    #endregion
}
