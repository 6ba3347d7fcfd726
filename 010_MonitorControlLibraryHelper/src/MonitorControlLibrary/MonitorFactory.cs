using MonitorControlLibrary.Interface;
using System.Collections.Generic;
using System.Linq;

namespace MonitorControlLibrary
{
    public class MonitorFactory
    {
        private static Dictionary<string, MonitorType> DeviceInfoDictionary;
        private enum MonitorType
        {
            None,
            Nuvoton,
        }

        static MonitorFactory()
        {
            DeviceInfoDictionary = new Dictionary<string, MonitorType>
            {
                {"VID_0416&PID_5020", MonitorType.Nuvoton},
                {"VID_1038&PID_1126", MonitorType.Nuvoton},
                {"VID_1462&PID_3FA4", MonitorType.Nuvoton},
                {"VID_1462&PID_3FA3", MonitorType.Nuvoton},
            };
            curMonitorType = MonitorType.None;
            Helper.MonitorHelper.Initialize();
        }

        private static MonitorType curMonitorType;

        public static IMonitor newInstance()
        {
            curMonitorType = InitMonitorType(Helper.MonitorHelper.GetDeviceName().FirstOrDefault() ?? string.Empty);

            MonitorType t = GetMonitorType();
            if (t == MonitorType.Nuvoton)
            {
                return new MonitorControl();
            }
            else
            {
                return null;
            }
        }

        private static MonitorType InitMonitorType(string deviceName)
        {
            foreach (KeyValuePair<string, MonitorType> kvp in DeviceInfoDictionary)
            {
                if (kvp.Key.ToLower() == deviceName.ToLower())
                    return kvp.Value;
            }
            return MonitorType.None;
        }

        private static MonitorType GetMonitorType()
        {
            return curMonitorType;
        }

        /// <summary>
        /// enumeration for supported monitor models
        /// </summary>
        public enum ModelType
        {
            None = -1,
            MPG27C = 0,
            MPG27CQ = 1,
            MAG241C = 2,
            MAG271C = 3,
            MAG241CR = 4,
            MAG271CR = 5,
            MAG271CQR = 6,
            MPG27CQ2 = 9,
            MAG321CQR = 10,
            MAG321CURV = 11,
            MAG271R = 12,
            MAG322CQRV = 13,
            MPG341CQR = 14,
            MAG271V = 16,
            MPG341CQRV = 17,
            MAG251RX = 18,
            MAG271QR = 19,
            MAG272CRX = 20,
            MAG272CQR = 21,
            MAG272R = 22,
            MAG272QR = 23,
            MAG322CQR = 24,
            MAG322CR = 26,
            MAG272C = 27,
            MAG272 = 28,
            MAG270CR = 29,
            MAG271CQP = 30,
            MAG272QP = 31,
            MAG272CR = 32,
            MAG322C = 33,
            MAG301CR = 34,
            MAG273 = 36,
            MAG273R = 37,
            MAG240CR = 38,
            MAG274 = 41,
            MAG274R = 42,
            MPG273CQR = 43,
            MPG273CQRX_QD = 44,
            MPG323CQR = 45,
            MAG271VCR = 48,
            MPG343CQR = 50,
            MAG274QRF = 52,
            MAG274QRF_QD = 53,
            AG321CR = 54,
            AG321CQR = 55,
            MAG324CP = 56,
            PAG304CR2 = 58,
            MAG272CQP = 60,
            MAG322CQP = 61,
            MAG301RF = 62,
            MAG245R = 63,
            MAG275R = 64,
            MPG341QR = 65,
            MAG273R2 = 66,
            MAG301CR3 = 67,
            MAG274R2 = 68,
            MAG2742 = 69,
            MPG321QRF_QD = 70,
            MPG321UR_QD = 71,
            MAG2732 = 72,
            MAG321QR = 75,
            MAG274QRX = 76,
            MAG245R2 = 77,
            MAG275R2 = 78,
            MAG274CP = 79,
            MAG281URF = 80,
            MAG281URV = 81,
            MPG273CQR_QD = 82,
            MPG321UR_QD_Xbox_Edition = 83,
            MPG275CQRXF = 84,
            MPG325CQRXF = 85,
            MPG345CQR_QD = 86,
            MPG274URF_QD = 87,
            MPG271QRX_QD_OLED = 88,
            MPG321URX_QD_OLED = 89,
            MPG341CQPX_QD_OLED = 90,
            MAG274QRF_QD_E2_MH = 91,
            MAG275CQRF_QD_E2 = 92,
            MAG325CQRF_QD_E2 = 93,
            MPG491CQPX_QD_OLED = 94,
            MPG321CURX_QD_OLED = 95,
            MPG322URX_QD_OLED = 96,
            MPG272URX_QD_OLED = 97,
            MPG321URXW_QD_OLED = 98,
            MPG274URDFWE16M = 99,
            MAG273CQR = 100,
            MAG401QR = 101,
            MAG275CQRXF = 102,
            MAG325CQRXF = 103,
            MAG323UPF = 104,
            MAG274UPF = 105,
            MAG322UPF = 106,
            MAG272URDFE16 = 107,
            MPG242RX60N = 108,
            MAG322URDFE16 = 109,
            MPG346CQRFX24 = 110,
            MAG274QRF_QD_E2 = 111,
            MEG342C_QD_OLED = 112,
            MAG321QR_QD = 113,
            MAG325CQRF_QD = 114,
            MAG275CQRF_QD = 115,
            MAG341CQP_QD_OLED = 116,
            MPG491CQP_QD_OLED = 117,
            PDS27UD = 118,
            PDS31UD = 119,
            PDS32UD = 120,
            PDS49DC = 121,
            PDS49DC_FastScanRate = 122,
            VDS28UD = 123,
            VDS28UD2 = 124,
            E42Q8U = 125,
            E42Q8U2 = 126,
            E42Q8U_GTG180 = 127,
            E42Q9U = 128,
            E42Q9U_FastScanRate = 129,
            E42Q11P = 130,
            PDS34Q10U = 131,
            PDS34Q10U_FastScanRate = 132,
            VDS32UD2 = 133,
        }



    }
}
