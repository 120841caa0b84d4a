using RALNOFEN.Users;

namespace RALNOFEN.Settings
{
    /// <summary>
    /// The device's settings (eye-tracking display, extra logging ...), kept with the
    /// device-wide values under the data folder. A setting never made reads as false or 0.
    /// </summary>
    public static class BaseSettingsMenu
    {
        private const string Prefix = "Setting.";

        public static bool GetSettingBool(string settingName) =>
            PlayerData.GlobalData.GetBool(Prefix + settingName, false);

        public static float GetSettingFloat(string settingName) =>
            PlayerData.GlobalData.GetFloat(Prefix + settingName, 0f);

        public static void SetSetting(string settingName, bool value)
        {
            PlayerData.GlobalData.SetBool(Prefix + settingName, value);
            PlayerData.GlobalData.Serialize();
        }

        public static void SetSetting(string settingName, float value)
        {
            PlayerData.GlobalData.SetFloat(Prefix + settingName, value);
            PlayerData.GlobalData.Serialize();
        }
    }
}
