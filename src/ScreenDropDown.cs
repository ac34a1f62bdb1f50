/*
 * Settings panel that syncs window mode, resolution, the three volume sliders and the mute toggles
 * with player data. The first Update after DayCycle exists copies saved values into the controls,
 * and later frames write the controls back. Every frame, the mode dropdown follows the real
 * fullscreen state when it changes, and updateScreenSettings applies the chosen mode and size.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenDropDown : MonoBehaviour
{
    public Dropdown myDropdown;
    public Dropdown myDropdownresolution;
    public Slider musicSlider;
    public Slider soundSlider;
    public Slider ambientSlider;
    public Toggle musicToggle;
    public Toggle soundToggle;
    public Toggle ambientToggle;
    public bool isLoaded;
    public bool isFullscreen;

    // Use this for initialization
    void Start()
    {
        // Dropdown value 1 means fullscreen and 0 means windowed, here and throughout the class.
        if(Screen.fullScreen == true)
        {
            myDropdown.value = 1;
        } else
        {
            myDropdown.value = 0;
        }
        isFullscreen = Screen.fullScreen;
    }

    // Update is called once per frame
    void Update()
    {
        // DayCycle.intance is the gate, but the values come from PlayerDataManager.intance, which
        // must exist by then too.
        if(DayCycle.intance != null)
        {
            // isLoaded limits the copy from saved data to one frame; every later frame writes back
            // instead.
            if (isLoaded == false)
            {

                soundSlider.value = PlayerDataManager.intance.playerData.soundVolume;
                musicSlider.value = PlayerDataManager.intance.playerData.musicVolume;
                ambientSlider.value = PlayerDataManager.intance.playerData.ambienctVolume;
                myDropdown.value = PlayerDataManager.intance.playerData.windowSelect;
                myDropdownresolution.value = PlayerDataManager.intance.playerData.resolutionSelect;
                musicToggle.isOn = !PlayerDataManager.intance.playerData.muteMusic;
                soundToggle.isOn = !PlayerDataManager.intance.playerData.muteSound;
                ambientToggle.isOn = !PlayerDataManager.intance.playerData.muteAmbience;
                isLoaded = true;

            }
            else
            {
                // A slider above 0 is saved. A slider at 0 while unmuted is set back to the saved
                // volume, so dragging to 0 never stores 0. While muted, the slider is neither read
                // nor reset.
                if (PlayerDataManager.intance.playerData.muteSound == false && soundSlider.value != 0)
                {
                    PlayerDataManager.intance.playerData.soundVolume = soundSlider.value;
                }
                else if (PlayerDataManager.intance.playerData.muteSound == false && soundSlider.value == 0)
                {
                    soundSlider.value = PlayerDataManager.intance.playerData.soundVolume;
                }
                if (PlayerDataManager.intance.playerData.muteMusic == false && musicSlider.value != 0)
                {
                    PlayerDataManager.intance.playerData.musicVolume = musicSlider.value;
                }
                else if (PlayerDataManager.intance.playerData.muteMusic == false && musicSlider.value == 0)
                {
                    musicSlider.value = PlayerDataManager.intance.playerData.musicVolume;
                }
                if (PlayerDataManager.intance.playerData.muteAmbience == false && ambientSlider.value != 0)
                {
                    PlayerDataManager.intance.playerData.ambienctVolume = ambientSlider.value;
                }
                else if (PlayerDataManager.intance.playerData.muteAmbience == false && ambientSlider.value == 0)
                {
                    ambientSlider.value = PlayerDataManager.intance.playerData.ambienctVolume;
                }
                // A toggle that is on means unmuted, so each mute flag is the toggle's negation.
                PlayerDataManager.intance.playerData.windowSelect = myDropdown.value;
                PlayerDataManager.intance.playerData.resolutionSelect = myDropdownresolution.value;
                PlayerDataManager.intance.playerData.muteMusic = !musicToggle.isOn;
                PlayerDataManager.intance.playerData.muteSound = !soundToggle.isOn;
                PlayerDataManager.intance.playerData.muteAmbience = !ambientToggle.isOn;
            }
        }
        // isFullscreen holds the last state seen, so the dropdown moves only when fullscreen
        // changes outside this panel's own sync.
        if(isFullscreen != Screen.fullScreen)
        {
            if(Screen.fullScreen == true)
            {
                myDropdown.value = 1;
            }
            else
            {
                myDropdown.value = 0;
            }
            isFullscreen = Screen.fullScreen;
        }

    }

    /// <summary>
    /// The mode dropdown picks fullscreen (1) or windowed (0); any other value changes nothing.
    /// </summary>
    public void updateScreenSettings()
    {

        if(myDropdown.value == 0)
        {
            // Resolution values 1, 2 and 4 pick 640x480, 800x600 and 1024x768; every other value
            // gives 1280x768.
            if (myDropdownresolution.value == 1)
            {
                Screen.SetResolution(640, 480, false);
            }
            else if(myDropdownresolution.value == 2)
            {
                Screen.SetResolution(800, 600, false);
            }
            else if (myDropdownresolution.value == 4)
            {
                Screen.SetResolution(1024, 768, false);
            }
            else
            {
                Screen.SetResolution(1280, 768, false);
            }
        }else if(myDropdown.value == 1)
        {
            if (myDropdownresolution.value == 1)
            {
                Screen.SetResolution(640, 480, true);
            }
            else if (myDropdownresolution.value == 2)
            {
                Screen.SetResolution(800, 600, true);
            }
            else if (myDropdownresolution.value == 4)
            {
                Screen.SetResolution(1024, 768, true);
            }
            else
            {
                Screen.SetResolution(1280, 768, true);
            }
        }
        
    }
    /// <summary>
    /// This is the same sync as in Start, for calling from UI events.
    /// </summary>
    public void getCurrentFullScreen()
    {
        if (Screen.fullScreen == true)
        {
            myDropdown.value = 1;
        }
        else
        {
            myDropdown.value = 0;
        }
        isFullscreen = Screen.fullScreen;
    }
}
