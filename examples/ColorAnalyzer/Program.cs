using System;
using System.IO;

// Connects the colour analyzer, sets the display mode, zero-calibrates, measures and prints the
// measurement that the instrument saves.
namespace ColorAnalyzer
{
    using CASDK2;

    class Program
    {
        static void Main()
        {
            using (var ca200 = new CASDK2Ca200())
            {
                var ca = new CASDK2Ca();
                Console.WriteLine($"AutoConnect: {ca200.AutoConnect()}");
                Console.WriteLine($"get_SingleCa: {ca200.get_SingleCa(1, ca)}");
                Console.WriteLine($"put_DisplayMode: {ca.put_DisplayMode(0)}");
                Console.WriteLine($"CalZero: {ca.CalZero()}");
                Console.WriteLine($"Measure: {ca.Measure()}");

                string file = Path.GetTempFileName();
                ca.SaveMeasurementDataToCsv(1, 0, file);
                Console.Write(File.ReadAllText(file));
                ca200.DisconnectAll();
            }
        }
    }
}
