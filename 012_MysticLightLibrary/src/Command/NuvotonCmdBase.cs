/*
 * Sets out what each firmware command class supplies: LED count, direction, default colour and
 * mode, the version it answers to, the command bytes and the per-LED colour offsets. The virtual
 * members give the plain case (common monitor, rear LEDs, normal format, no advanced frames, area
 * 0), and their setters do nothing. A subclass therefore overrides only what its firmware adds.
 */
using MysticLightLibrary.Interface;
using System.Collections.Generic;
using System.Windows.Media;

namespace MysticLightLibrary.Command
{
    /// <summary>
    /// 韌體版本的 LED 指令基底：每個 CommandProtocolVerNN 描述一種韌體的燈數、方向、預設值與指令陣列
    /// </summary>
    public abstract class NuvotonCmdBase
    {
        public abstract int LEDCount { get; }

        public abstract LEDDirection Direction { get; }

        public abstract Color DefaultColor { get; }

        public abstract LightingMode DefaultLightingMode { get; }

        /// <summary>
        /// 1=Store value in flash, 0=Non-store value in flash
        /// </summary>
        public StoreToFlash DefaultStoreToFlash = StoreToFlash.Enable;

        public abstract NuvotonVer GetVersion();

        public abstract byte[] GetLEDCommands();

        public abstract List<int> GetColorNumberByte(int lednumber);

        public virtual MonitorType GetMonitorType()
        {
            return MonitorType.Common;
        }

        public virtual LedLocation GetLedLocation()
        {
            return LedLocation.Rear;
        }

        public virtual CommandFormat GetCommandFormat()
        {
            return CommandFormat.Normal;
        }

        /// <summary>
        /// Gives null rather than an empty array, unlike GetAdvanceLEDCommandList, which gives an
        /// empty list, so a caller on a Normal-format class must test for null.
        /// </summary>
        public virtual byte[] GetAdvancedColorCommands()
        {
            return null;
        }

        public virtual void SetCommandSetting(LightingMode mode)
        {
        }

        public virtual void SetAdvancedLEDColor(List<byte> colorList)
        {
        }

        public virtual int GetLEDArea()
        {
            return 0;
        }

        public virtual List<byte[]> GetAdvanceLEDCommandList()
        {
            return new List<byte[]>();
        }

        public virtual void SetMarqueeModeSetting(LightingMode mode, byte[] ledCommand)
        {
        }
    }
}
