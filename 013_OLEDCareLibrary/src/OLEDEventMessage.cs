namespace OLEDCareLibrary
{
    public enum OLEDEventMessage
    {
        None = 0,

        /// <summary>
        /// 手動 OLED Care釋放短時間
        /// </summary>
        EventMsgShortTimeFromUI = 0x1355, //4949

        /// <summary>
        /// 手動 OLED Care釋放長時間
        /// </summary>
        EventMsgLongTimeFromUI = 0x1356,  //4950

        //提示訊息視窗選項值
        ResultMsgFormPopup_Cancel = 0x1357, //4951
        ResultMsgFormPopup_Execute = 0x1358, //4952

        /// <summary>
        /// 使用者中斷短執行時間
        /// </summary>
        ResultMsgFormPopup_ShortTimeManualCancel = 0x1359, //4953

        ResultMsgFormPopup_ShortTimeManualExecute = 0x135a,  //4954

        ResultMsgFormPopup_LongTimeManualCancel = 0x135b, //4955
        ResultMsgFormPopup_LongTimeManualExecute = 0x135c, //4956

        /// <summary>
        /// 10分鐘稍後再執行
        /// </summary>
        ResultMsgFormPopup_Later = 0x135d, //4957

        /// <summary>
        /// 提示視窗未經選擇即關閉
        /// </summary>
        ResultMsgFormPopup_AutoHide = 0x135e //4958
    }
}
