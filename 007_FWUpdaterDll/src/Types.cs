using System;

namespace FWUpdaterDll
{
    public enum BackupFuncType
    {
        HDMI0 = 0,
        HDMI1 = 1,
        DP1 = 2,
        TYPEC = 3,
        SN = 4,
        ColorTemperature = 5
    }

    /// <summary>
    /// 一個 port 的 EDID 檔案：Backup Function Type 與 OpenEDIDFile 傳回的資料
    /// </summary>
    public class PortInfo
    {
        public BackupFuncType Type { get; set; }
        public IntPtr DataPtr { get; set; }
    }

    public enum DeviceUpdateFunction
    {
        None = 0,

        /// <summary>
        /// Can't select new fw, can't backup EDID and color temperature
        /// </summary>
        SupportFirmwareUpdateButNotSupportBackup,

        /// <summary>
        /// Can't select new fw, can backup EDID and color temperature
        /// </summary>
        SupportFirmwareUpdateAndBackup,

        /// <summary>
        /// Can select new fw, can't backup EDID and color temperature
        /// </summary>
        SupportFirmwareUpdate,

        /// <summary>
        /// Can select new fw,3 port EDID,can't backup
        /// </summary>
        SupportFirmwareUpdate_NT68500
    }

    public enum DeviceInterfaceType
    {
        None = 0,
        Auto,
        UART,
        I2C
    }

    #region SetDevice Enum
    public enum SettingFunction : uint
    {
        None = 0 << 0,
        GetEDIDSize = 1 << 0
    }

    /// <summary>
    /// 設定燒錄新的 Firmware 檔案時，是否要做 Backup 的方式
    /// </summary>
    public enum UpdateType
    {
        None = 0,
        /// <summary>
        /// 1. 備份EDID: 否
        /// 2. 備份色溫:  否
        /// 3. 燒錄EDID: 是
        /// </summary>
        UpdateFWAndEDIDWithoutBackup,

        /// <summary>
        /// 1. 備份EDID: 是
        /// 2. 備份色溫:  是
        /// 3. 燒錄EDID: 否
        /// </summary>
        UpdateFWWithBackupEDIDAndColor,

        /// <summary>
        /// 1. 備份EDID: 是
        /// 2. 備份色溫:  是
        /// 3. 燒錄EDID: 是
        /// </summary>
        UpdateFWAndEDIDWithBackupColor,

        /// <summary>
        /// 只燒錄EDID: 是
        /// </summary>
        UpdateEDID,

        /// <summary>
        /// 只燒錄FW: 是
        /// </summary>
        UpdateFW,

        /// <summary>
        /// 只燒錄FW，不備份EDID與色溫、不帶 setting
        /// </summary>
        UpdateFWWithoutBackupAndSetting
    }
    #endregion
}
