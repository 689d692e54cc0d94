/*
 * SettingE holds static water-quality and post-processing flags that other code can read. Settings
 * writes those flags, plus the screen and texture options, from UI callbacks. It persists each
 * choice to PlayerPrefs and reads the texture, water and post-processing values back into the
 * controls on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingE
{
    public static bool GoodWater = new bool();
    public static bool PP = new bool();
}

public class Settings : MonoBehaviour
{
    public Dropdown textureDropdown;
    public Toggle WaterToggle;
    public Toggle PPToggle;
    private void Start() => LoadSettings();

    public void SetFullscreen(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
        // PlayerPrefs has no bool type, so Convert.ToInt32 stores true as 1 and false as 0.
        PlayerPrefs.SetInt("FullscreenPreference", System.Convert.ToInt32(Screen.fullScreen));
    }
    public void SetGoodWater(bool isGood)
    {
        SettingE.GoodWater = isGood;
        PlayerPrefs.SetInt("WaterPref", System.Convert.ToInt32(isGood));
    }
    public void SetPP(bool HasPP)
    {
        SettingE.PP = HasPP;
        PlayerPrefs.SetInt("PPref", System.Convert.ToInt32(HasPP));
    }

    public void SetTextureQuality(int textureIndex)
    {
        // In Unity, a masterTextureLimit of 0 means full resolution, and each step up halves
        // texture size.
        QualitySettings.masterTextureLimit = textureIndex;
        PlayerPrefs.SetInt("TextureQualityPreference", textureDropdown.value);
    }

    public void LoadSettings()
    {
        QualitySettings.masterTextureLimit = PlayerPrefs.GetInt("TextureQualityPreference", 0);
        textureDropdown.value = PlayerPrefs.GetInt("TextureQualityPreference", 0);
        // A missing key reads as 0, so on first run both the water and post-processing toggles
        // start off.
        WaterToggle.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("WaterPref", 0));
        PPToggle.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("PPref", 0));
    }
}
