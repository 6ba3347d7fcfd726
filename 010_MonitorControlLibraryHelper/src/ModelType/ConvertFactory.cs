/*
 * Picks a byte-array-to-mode converter for a model code and keeps it in static state for all later
 * conversions. Init casts the given int to the model enum, GetConvertType maps that model to a
 * converter, and ConvertCMDByteToValue forwards each command array and UART version to the
 * converter chosen last. Many models share one converter class when their tables agree, and
 * unlisted models get a single shared BaseType. Init must run before any conversion, and each
 * further Init call replaces the converter for every caller.
 */
using MonitorControlLibrary.Helper.ModelType.Model;
using MonitorControlLibrary.Helper.ModelType.Interface;
namespace MonitorControlLibrary.Helper.ModelType
{
    using ModelType = MonitorFactory.ModelType;

    class ConvertFactory
    {
        /// <summary>
        /// Fallback converter for the default case; it is built on first need and then reused,
        /// while each other case creates a fresh converter on every Init call.
        /// </summary>
        static BaseType baseType;
        private static ConvertFactory instance;
        /// <summary>
        /// Converter that ConvertCMDByteToValue forwards to; it stays null until Init runs, so
        /// converting first throws a NullReferenceException.
        /// </summary>
        static IModeTypeConverter iConverter;


        /// <summary>
        /// The cast has no range check, so any int without a matching case, including values the
        /// enum does not define, ends up with the BaseType fallback.
        /// </summary>
        public static void Init(int model)
        {
            iConverter = GetConvertType((ModelType)model);
        }




        /// <summary>
        /// To support a new model, add its case to the group whose converter table matches it; a
        /// model left out here still gets BaseType from the default branch.
        /// </summary>
        private static IModeTypeConverter GetConvertType(ModelType model)
        {
            switch (model)
            {
                case ModelType.MPG275CQRXF:
                case ModelType.MPG325CQRXF:
                case ModelType.MPG345CQR_QD:
                    return new MPG275CQRXF();

                case ModelType.MPG274URF_QD:
                case ModelType.MPG271QRX_QD_OLED:
                case ModelType.MPG321URX_QD_OLED:
                case ModelType.MPG341CQPX_QD_OLED:
                case ModelType.MAG274QRF_QD_E2_MH:
                case ModelType.MAG275CQRF_QD_E2:
                case ModelType.MAG325CQRF_QD_E2:
                case ModelType.MPG491CQPX_QD_OLED:
                case ModelType.MPG321CURX_QD_OLED:
                case ModelType.MPG322URX_QD_OLED:
                case ModelType.MPG272URX_QD_OLED:
                case ModelType.MPG321URXW_QD_OLED:
                case ModelType.MPG274URDFWE16M:
                    return new BaseTypeV2();

                case ModelType.MAG273CQR:
                case ModelType.MAG401QR:
                case ModelType.MAG275CQRXF:
                case ModelType.MAG325CQRXF:
                case ModelType.MAG323UPF:
                case ModelType.MAG274UPF:
                case ModelType.MAG322UPF:
                    return new MAG273CQR();

                case ModelType.MAG272URDFE16:
                case ModelType.MPG242RX60N:
                    return new MAG272URDFE16();

                case ModelType.MAG322URDFE16:
                case ModelType.MPG346CQRFX24:
                    return new MAG322URDFE16();

                case ModelType.MPG273CQR:
                case ModelType.MPG323CQR:
                case ModelType.MPG341QR:
                    return new MPG323CQR();

                // MPG321QRF
                case ModelType.MPG321QRF_QD:
                case ModelType.MPG321UR_QD:
                case ModelType.MPG321UR_QD_Xbox_Edition:
                case ModelType.MAG274QRF_QD_E2:
                    return new MPG321QRF();

                case ModelType.MEG342C_QD_OLED:
                    return new MEG342C_QD_OLED();

                case ModelType.MAG324CP:
                case ModelType.MAG321QR:
                case ModelType.MAG245R2:
                case ModelType.MAG275R2:
                case ModelType.MAG274CP:
                case ModelType.MAG281URV:
                    return new MAG324CP();

                case ModelType.MAG274QRF_QD:
                    return new MAG274QRF_QD();

                case ModelType.MAG274R2:
                case ModelType.MAG2742:
                    return new MAG2742();

                case ModelType.MAG274QRF:
                    return new MAG274QRF();

                case ModelType.MAG281URF:
                    return new MAG281URF();

                #region MAG321QRX
                // MPG273CQR_QD has its own converter, while MPG273CQRX_QD, the next case, shares
                // MAG321QR_QD with three other models.
                case ModelType.MPG273CQR_QD:
                    return new MPG273CQRX_QD();
                case ModelType.MPG273CQRX_QD:
                case ModelType.MAG321QR_QD:
                case ModelType.MAG325CQRF_QD:
                case ModelType.MAG275CQRF_QD:
                    return new MAG321QR_QD();
                #endregion

                case ModelType.MAG274QRX:
                    return new MAG274QRX();
                case ModelType.MPG343CQR:
                    return new MPG343CQR();
                case ModelType.MAG341CQP_QD_OLED:
                    return new MAG341CQP_QD_OLED();
                case ModelType.MPG491CQP_QD_OLED:
                    return new MPG491CQP_QD_OLED();

                default:
                    if (baseType == null)
                    {
                        baseType = new BaseType();
                    }
                    return baseType;
            }
        }

        public static int ConvertCMDByteToValue(byte[] cmd, int UARTVersion) => iConverter.ConvertByteToModeValue(cmd, UARTVersion);



    }
}
