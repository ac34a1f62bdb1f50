/*
 * Toggles the in-game main menu with Escape and the GPS map with M, closing the printer and map
 * windows first, and ignores both keys while an alert, dialogue, confirm or message dialog is up.
 * Opening the menu copies the bag into the menu inventory, and closing copies it back. isPlaying,
 * set after each toggle, blocks further toggles until onFinish clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance whose Start runs; later instances leave it alone.
    /// </summary>
    public static MainMenu intance;
    public List<UIToggle> sideMenuItems;
    public GameObject head;
    public GameObject body;
    public GameObject pant;
    public GameObject boot;
    public GameObject mainPlayer;

    public bool isPlaying;
    public bool isopen;
    public GameObject craftWindow;


    void Start()
    {
        if (intance == null)
            intance = this;
    }

    void Update()
    {
        // Escape closes open windows in turn; only when the GPS map is closed and the printer is
        // neither open nor busy does it toggle the main menu, and only if no menu is open or this
        // menu is the open one.
        if (Input.GetKeyUp(KeyCode.Escape) && !checkForDiagloue())
        {
            if (Mapgpsmenu.intance.isopen)
            {
                Mapgpsmenu.intance.toogleMapGPS();
            }

            if (Printer3DUI.instance.isOpen)
            {
                Printer3DUI.instance.ClosePrinterUI();
                if (!Printer3DUI.instance.isOpen)
                {
                    GetComponentInChildren<ClickSound>().Close();
                }
            }

            if (MapGPS.intance.isopen)
            {
                MapGPS.intance.toogleMapGPS();
                if (!MapGPS.intance.isopen)
                {
                    GetComponentInChildren<ClickSound>().Close();
                }
            }
            else
            {
                if (!Printer3DUI.instance.isOpen && !Printer3DUI.instance.isPlaying)
                {
                    if (!GameManager.isMenuOpen || isopen)
                    {
                        sideMenuItems[0].Set(true, true);
                        toogleMainMenu();
                    }
                }

            }
        }
        // M closes the main menu if it is open and then toggles the GPS map; isPlaying is cleared
        // first so that this close is not blocked by an earlier toggle.
        if (Input.GetKeyUp(KeyCode.M) && !checkForDiagloue())
        {
            GetComponentInChildren<ClickSound>().Open();
            isPlaying = false;
            if (Mapgpsmenu.intance.isopen)
            {
                Mapgpsmenu.intance.toogleMapGPS();
            }
            if (isopen)
            {
                sideMenuItems[0].Set(true, true);
                toogleMainMenu();
            }
            MapGPS.intance.toogleMapGPS();
        }

        // The title scene never keeps this menu open.
        if (SceneManager.GetActiveScene().name.Equals("MenuScreen") && isopen)
        {
            toogleMainMenu();
        }
    }

    /// <summary>
    /// Flips the open state and mirrors it into GameManager's menu and pause flags.
    /// </summary>
    public void toogleMainMenu()
    {
        if (isPlaying)
        {
            return;
        }
        isopen = !isopen;
        GameManager.isMenuOpen = isopen;
        GameManager.isGamePause = isopen;
        // A pending crafted item reloads the menu slots from the bag, so that closing, which
        // writes the menu slots back to the bag, carries the crafted item.
        if (CraftingUI.instance.craftedItem)
        {
            MainMenuInventory.intance.OnLoadItem();
            CraftingUI.instance.craftedItem = false;
        }
    
        if (!isopen)
        {
            MainMenuInventory.intance.OnUnloadItem();
            GetComponentInChildren<ClickSound>().Close();
            // Turning each character object off and on again restarts its Animator.
            Animator Bodyanimator = body.GetComponent<Animator>();
            Animator Pantanimator = pant.GetComponent<Animator>();
            Animator Headanimator = head.GetComponent<Animator>();
            Animator bootanimator = boot.GetComponent<Animator>();
            Animator mainAnimator = mainPlayer.GetComponent<Animator>();
            Bodyanimator.gameObject.SetActive(false);
            Bodyanimator.gameObject.SetActive(true);
            mainAnimator.gameObject.SetActive(false);
            mainAnimator.gameObject.SetActive(true);
            Pantanimator.gameObject.SetActive(false);
            Pantanimator.gameObject.SetActive(true);
            Headanimator.gameObject.SetActive(false);
            Headanimator.gameObject.SetActive(true);
            bootanimator.gameObject.SetActive(false);
            bootanimator.gameObject.SetActive(true);
        }
        else
        {
            craftWindow.SetActive(false);
            CraftingUI.instance.turnOffCraftingMenu();
            MainMenuInventory.intance.OnLoadItem();
            GetComponentInChildren<ClickSound>().Open();
        }
        GetComponent<TweenAlpha>().Toggle();
        // Because isPlaying is now true, the nested toogleMainMenu call returns at once; only the
        // side menu selection takes effect.
        isPlaying = true;
        if (!GameManager.isMenuOpen || isopen)
        {
            sideMenuItems[0].Set(true, true);
            toogleMainMenu();
        }
    }
    public void onFinish()
    {
        isPlaying = false;
    }
    public void close()
    {
        if (!GameManager.isMenuOpen || isopen)
        {
            Mapgpsmenu.intance.toogleMapGPS();
        }
    }
    /// <summary>
    /// GameObject.Find returns only active objects, so the two panels count only while they are
    /// shown.
    /// </summary>
    public bool checkForDiagloue()
    {
        return (GameObject.Find("Alert Panel") || GameObject.Find("Dialogue Panel") || (ConfirmDialog.intance && ConfirmDialog.intance.isopen) || (MessageDialog.intance && MessageDialog.intance.isopen));
    }
}
