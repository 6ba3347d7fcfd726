/*
 * Declares the internal ILed contract together with its helper types. The contract exposes chip
 * state, an IC number and a list of DeviceInfo entries. It adds setters for single, all, audio and
 * screen-extracted colors. SwitchDevice takes a current entry and a Previous or Next SwitchState.
 */
using MysticLightLibrary.Command;
using System.Collections.Generic;

namespace MysticLightLibrary.Interface
{
    #region CustomStructure
    public enum ChipState : int
    {
        Initialized = 0,
        Released = 1
    }
    /// <summary>
    /// Because DeviceInfo is a struct, an element read from DeviceList is a copy. Changing its
    /// fields leaves the list entry unchanged.
    /// </summary>
    public struct DeviceInfo { public int DeviceIndex; public NuvotonVer DeviceVersion; public int DeviceID; }
    #endregion

    /// <summary>
    /// Being internal, only code in this assembly can implement or call it.
    /// </summary>
    internal interface ILed
    {
        int ICNumber { get; }
        int ID { get; }
        ChipState ChipStatus { get; }
        List<DeviceInfo> DeviceList { get; }
        bool InitSDK();
        void SetLEDMode(LightingMode mode);
        void DragonShieldLightingSwtich(bool isOn);
        void SetLEDColor(int lednumber, byte r, byte g, byte b);
        void SetAllColor(byte r, byte g, byte b);
        void SetAudioColor(byte r, byte g, byte b);
        void SetAudioRandomColor();
        void SetScreenExtractorColor(List<CandidateColor> regionColorList);
        void InitLEDColor();
        bool GetICNumber();
        bool Initial(int index);
        bool Release();
        int GetDeviceCount();
        DeviceInfo GetCurrentDevice();
        /// <summary>
        /// Besides the returned DeviceInfo, the new position is passed back through the indexof out
        /// parameter.
        /// </summary>
        DeviceInfo SwitchDevice(DeviceInfo currentindex, SwitchState state, out int indexof);
    }
    #region Types
    /// <summary>
    /// None is 0, so a default LEDChip means no chip.
    /// </summary>
    public enum LEDChip : int { None = 0, Nuvoton = 1 }
    public enum SwitchState : int { Previous = 0, Next = 1 }
    public enum LEDDirection : int { RightToLeft = 0, LeftToRight = 1, UpToDown = 2, Circle = 3, Ctype = 4 }
    #endregion
}
