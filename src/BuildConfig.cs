/*
 * Holds static build settings: a store-platform choice, version strings per platform, and debug
 * and button-icon flags that always return false. Version returns the standalone string on every
 * platform, and IsPC checks the running player type.
 */
using UnityEngine;

public class BuildConfig
{
    public static StandalonePlatform StandalonePlatform = StandalonePlatform.Itchio;
    static string standaloneVersion = "1.1.3";
    static string xboxOneVersion = "1.0.0";
    static string switchVersion = "1.0.2";

    public static bool ShowDebug
    {
        get
        {
            return false;
        }
    }

    public static bool HideButtonIcons
    {
        get
        {
            return false;
        }
    }

    public static string Version
    {
        get
        {
            return standaloneVersion;
        }
    }

    public static bool IsPC
    {
        get
        {

            // True for the Windows, macOS and Linux players and the Windows editor. The macOS and
            // Linux editors give false.
            return Application.platform == RuntimePlatform.WindowsPlayer  ||
                Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.LinuxPlayer ||
                Application.platform == RuntimePlatform.WindowsEditor;
        }
    }

}
