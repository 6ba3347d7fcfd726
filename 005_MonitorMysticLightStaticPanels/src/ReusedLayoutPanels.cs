/*
 * Static panels of monitors that share the layout of another panel on their own firmware version:
 * MAG270CR (V6) that of MAG271R, MAG251RX (V7) that of MAG2x5R, MPG321QRF (V22) that of MPG341QR.
 */
using MysticLightLibrary.Command;

namespace MonitorMysticLight.StaticPanels
{
    public class MAG270CR_Ver6_StaticPanel : MAG271R_StaticPanel
    {
        public MAG270CR_Ver6_StaticPanel() : base(NuvotonVer.V6)
        {
        }
    }

    public class MAG251RX_Ver7_StaticPanel : MAG2x5R_Ver17_StaticPanel
    {
        public MAG251RX_Ver7_StaticPanel() : base(NuvotonVer.V7)
        {
        }
    }

    public class MPG321QRF_Ver22_StaticPanel : MPG341QR_Ver21_StaticPanel
    {
        public MPG321QRF_Ver22_StaticPanel() : base(NuvotonVer.V22)
        {
        }
    }
}
