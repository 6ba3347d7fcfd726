namespace FWUpdaterDll
{
    /// <summary>
    /// Chose chip interface type
    /// </summary>
    public enum InterfaceType : byte
    {
        /// <summary>
        /// Exclusive UART mode
        /// </summary>
        UART = 0,
        /// <summary>
        /// Exclusive I2C_AI and I2C_ONLY
        /// </summary>
        I2C = 1,
        /// <summary>
        /// Specifically for Nuvoton chip    
        /// </summary>
        I2C_ONLY = 2
    }
    public enum CheckFile
    {
        None,
        CheckModelIndex_400Serise,
        CheckModelAndPanelName_400Serise,
        CheckModelIndex_500Series,
        CheckModelAndPanelName_500Serise
    }
}
