namespace OLEDCareLibrary
{
    /// <summary>
    /// 跳出 OLED Care 提示視窗原因
    /// </summary>
    public enum OLEDCareEventType : uint
    {
        /// <summary>
        /// 沒有事件
        /// </summary>
        None = 0,
        /// <summary>
        /// 短時間
        /// </summary>
        ShortTime = 1,
        /// <summary>
        /// 長時間
        /// </summary>
        LongTime = 2,
        /// <summary>
        /// 強制釋放方式 - 短時間
        /// </summary>
        ForcedShortTime = 3,
        /// <summary>
        /// 強制釋放方式 - 長時間
        /// </summary>
        ForcedLongTime = 4,
        /// <summary>
        /// 手動方式 - 短時間
        /// </summary>
        ManualShortTime_WarningMsg = 5,
        /// <summary>
        /// 手動方式 - 長時間
        /// </summary>
        ManualLongTime_WarningMsg = 6,

        /// <summary>
        /// UART15版本、二代UART電源鍵中斷的自動釋放 - 短時間
        /// </summary>
        AutoShortTimePowerButtonCancel = 7,

        /// <summary>
        /// UART15版本、二代UART電源鍵中斷的自動釋放 - 長時間
        /// </summary>
        AutoLongTimePowerButtonCancel = 8,

        /// <summary>
        /// UART15版本、二代UART電源鍵中斷的強制釋放方式 - 短時間
        /// </summary>
        ForcedShortTimePowerButtonCancel = 9,

        /// <summary>
        /// UART15版本、二代UART電源鍵中斷的強制釋放方式 - 長時間
        /// </summary>
        ForcedLongTimePowerButtonCancel = 10,

        /// <summary>
        /// DDC-CI 收到手動釋放通知 - 短時間
        /// </summary>
        ManualShortTime_FromUI = 11,

        /// <summary>
        /// DDC-CI 收到手動釋放通知 - 長時間
        /// </summary>
        ManualLongTime_FromUI = 12,

        /// <summary>
        /// 短時間 ，可以退後10分鐘
        /// </summary>
        ShortTimeWithLater = 13,

        /// <summary>
        /// UART15版本、二代UART電源鍵中斷的自動釋放 - 短時間，可以退後10分鐘
        /// </summary>
        AutoShortTimePowerButtonCancelWithLater = 14,

        /// <summary>
        /// firmware 判式可以引入保護模式等待10分鐘後.取消提示訊息。
        /// </summary>
        PanelProtectCanelWithoutLater = 15
    }

    /// <summary>
    /// 跳出 OLED Care 提示視窗結果
    /// </summary>
    public enum OLEDCareResultType : uint
    {
        None = 0,
        /// <summary>
        /// 取消
        /// </summary>
        CANCEL = 1,

        /// <summary>
        /// 執行
        /// </summary>
        EXECUTE = 2,

        /// <summary>
        /// 時間到執行
        /// </summary>
        TIMEOUT = 3,

        /// <summary>
        /// 手動中斷取消
        /// </summary>
        CANCEL_Manual_FromUI = 4,

        /// <summary>
        /// 手動中斷執行
        /// </summary>
        EXECUTE_Manual_FromUI = 5,

        /// <summary>
        /// 10分鐘後再提示
        /// </summary>
        LATER = 6
    }
}
