/*
 * Answers two questions about a monitor model passed as an int: whether it is one of the listed
 * OLED models, and whether a reported UART version meets that model's minimum. The int is cast to
 * MonitorFactory.ModelType without a range check, so an unknown value finds no entry and gives
 * false. The two checks read separate static tables and can be called in any order.
 */
using System.Collections.Generic;
using MonitorControlLibrary;

namespace OLEDCareLibrary
{
    public class OLEDCareFactory
    {
        public static bool IsSupportUARTVersion(int version, int model)
        {
            MonitorFactory.ModelType modelType = (MonitorFactory.ModelType)model;
            // The minimum is inclusive. For example, PDS27UD maps to 58, so version 57 returns
            // false and 58 returns true. A model missing from the dictionary returns false for
            // every version. A model mapped to 0 passes for any version of 0 or more.
            if (SupportUARTVersionList.ContainsKey(modelType) &&
                SupportUARTVersionList[modelType] <= version)
            {
                return true;
            }

            return false;
        }

        public static bool IsSupportOLEDModel(int model)
        {
            MonitorFactory.ModelType modelType = (MonitorFactory.ModelType)model;
            // A linear scan that gives the same result as OLEDSupportList.Contains(modelType).
            foreach (MonitorFactory.ModelType supportedModel in OLEDSupportList)
            {
                if (supportedModel == modelType)
                {
                    return true;
                }
            }

            return false;
        }

        private enum UARTVersion
        {
            SupportScalerEvent = 58,
            SupportOLEDCareLater = 59,
        }

        private static List<MonitorFactory.ModelType> OLEDSupportList = new List<MonitorFactory.ModelType>()
        {
            MonitorFactory.ModelType.PDS27UD,
            MonitorFactory.ModelType.PDS31UD,
            MonitorFactory.ModelType.PDS32UD,
            MonitorFactory.ModelType.PDS49DC,
            MonitorFactory.ModelType.PDS49DC_FastScanRate,
            MonitorFactory.ModelType.VDS28UD,
            MonitorFactory.ModelType.VDS28UD2,
            MonitorFactory.ModelType.E42Q8U,
            MonitorFactory.ModelType.E42Q8U2,
            MonitorFactory.ModelType.E42Q8U_GTG180,
            MonitorFactory.ModelType.E42Q9U,
            MonitorFactory.ModelType.E42Q9U_FastScanRate,
            MonitorFactory.ModelType.E42Q11P,
            MonitorFactory.ModelType.PDS34Q10U,
            MonitorFactory.ModelType.PDS34Q10U_FastScanRate,
            MonitorFactory.ModelType.VDS32UD2
        };

        /// <summary>
        /// Lowest UART version each model needs. The model keys are kept separate from
        /// OLEDSupportList, so adding a model to one table does not add it to the other.
        /// </summary>
        private static Dictionary<MonitorFactory.ModelType, int> SupportUARTVersionList =
            new Dictionary<MonitorFactory.ModelType, int>()
            {
                { MonitorFactory.ModelType.VDS28UD, 20 },
                { MonitorFactory.ModelType.VDS28UD2, 20 },
                { MonitorFactory.ModelType.E42Q8U, 20 },
                { MonitorFactory.ModelType.E42Q8U2, 20 },
                { MonitorFactory.ModelType.E42Q8U_GTG180, 20 },
                { MonitorFactory.ModelType.PDS27UD, 58 },
                { MonitorFactory.ModelType.PDS31UD, 58 },
                { MonitorFactory.ModelType.PDS32UD, 58 },
                { MonitorFactory.ModelType.PDS49DC, 20 },
                { MonitorFactory.ModelType.PDS49DC_FastScanRate, 20 },
                { MonitorFactory.ModelType.E42Q9U, 20 },
                { MonitorFactory.ModelType.E42Q9U_FastScanRate, 0 },
                { MonitorFactory.ModelType.E42Q11P, 0 },
                { MonitorFactory.ModelType.PDS34Q10U, 0 },
                { MonitorFactory.ModelType.PDS34Q10U_FastScanRate, 0 },
                { MonitorFactory.ModelType.VDS32UD2, 0 },
            };
    }
}
