using FWUpdaterDll.Interface;
using System;
using System.Collections.Generic;

namespace FWUpdaterDll.Interface
{
    public enum UpdatedStatus
    {
        None = 0,
        Success,
        Fail,
        FailCanReUpdate
    }
    public interface IDeviceControl
    {
        /// <summary>
        /// 初始化 DDC2Bi ISP 介面
        /// </summary>
        /// <returns>
        /// 成功：True
        /// 失敗：False
        /// </returns>
        bool Initialize();

        /// <summary>
        /// 釋放 DDC2Bi ISP 介面
        /// </summary>
        /// <returns>
        /// 成功：True
        /// 失敗：False
        /// </returns>
        bool Release();

        /// <summary>
        /// 取得目前連結到 PC 的裝置數目
        /// </summary>
        /// <returns>
        /// 數量 1(含)以上
        /// 0：找不到任何裝置
        /// -1：因錯誤無法取值
        /// </returns>
        int GetDeviceNumber();

        /// <summary>
        /// 取得 Firmware 檔案大小
        /// </summary>
        /// <returns>
        /// 成功：檔案大小(byte)
        /// 失敗：0
        /// </returns>
        int GetDataSize();

        /// <summary>
        /// 啟動指定裝置的 ISP 模式
        /// </summary>
        /// <param name="hwnd">傳入的母視窗控制代碼</param>
        /// <param name="index">啟動的裝置編號</param>
        /// <returns>
        /// 成功：1
        /// 失敗：0
        /// </returns>
        int EnableISP(IntPtr hwnd, int index);

        /// <summary>
        /// 關閉指定裝置的 ISP 模式
        /// </summary>
        /// <param name="hwnd">傳入的母視窗控制代碼</param>
        /// <param name="index">關閉的裝置編號</param>
        /// <returns>
        /// 成功：1
        /// 失敗：0
        /// </returns>
        int DisableISP(IntPtr hwnd, int index);

        /// <summary>
        /// 開啟 Firmware 檔案
        /// </summary>
        /// <param name="path">檔案路徑</param>
        /// <returns>
        /// 成功：檔案控制代碼
        /// 失敗：0
        /// </returns>
        IntPtr OpenFile(string path, byte model);

        /// <summary>
        /// 開啟 EDID 檔案
        /// </summary>
        /// <param name="path">檔案路徑</param>
        /// <param name="type">Backup Function Type</param>
        /// <returns>
        /// 成功：檔案控制代碼
        /// 失敗：0
        /// </returns>
        IntPtr OpenEDIDFile(string path, BackupFuncType type);

        /// <summary>
        /// 設定 model 指令與 panelName
        /// </summary>
        /// <param name="modelIndex">ModelSelection Command</param>
        /// <param name="panelName">Panel name ascii</param>
        void SetModelInfo(byte modelIndex, string panelName);

        /// <summary>
        /// 備份 MCU 中的 EDID
        /// </summary>
        /// <param name="hwnd">傳入的母視窗控制代碼</param>
        /// <param name="index">啟動的裝置編號</param>
        /// <param name="backupSelection">正常情況下填寫 0</param>
        /// <param name="setting">Backup Setting (same as set setting)</param>
        /// <returns>
        /// 成功：1
        /// 失敗：0
        /// </returns>
        int EDIDBackup(IntPtr hwnd, int index, byte backupSelection, byte setting);

        /// <summary>
        /// 更新 FW 與 EDID
        /// </summary>
        /// <param name="hwnd">傳入的母視窗控制代碼</param>
        /// <param name="dataPtr">檔案Binary</param>
        /// <param name="index">啟動的裝置編號</param>
        /// <param name="EDIDFiles">EDID 資料檔案</param>
        /// <param name="setting">正常情況下填寫 0</param>
        /// <param name="backupSelection">正常情況下填寫 0</param>
        /// <returns>
        /// 成功：Success
        /// 失敗：Fail 或 FailCanReUpdate
        /// </returns>
        UpdatedStatus UpdateFW(
            IntPtr hwnd,
            IntPtr dataPtr,
            int index,
            UpdateType type,
            List<PortInfo> EDIDFiles,
            byte setting,
            byte backupSelection,
            DeviceInterfaceType interfaceType);

        event EventHandler OnUpdatingStatus;
    }

    public enum UpdatingStatus
    {
        None = 0,
        EnableISP,
        DisableISP,
        EEPROM_WP,
        ScalerErase,
        ScalerProgram,
        Done,
        EDIDUpdate
    }
}
