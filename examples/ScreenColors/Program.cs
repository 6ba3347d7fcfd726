using System;
using System.Collections.Generic;
using MysticLightLibrary;

// Prints the colour of each region of the desktop for a grid: ScreenColors <columns> <rows>
class Program
{
    static void Main(string[] args)
    {
        var extractor = new ScreenColorExtractor();
        extractor.Init();
        extractor.ExtractAllRegionColors(int.Parse(args[0]), int.Parse(args[1]), out List<CandidateColor> colors);
        for (int i = 0; i < colors.Count; i++)
            Console.WriteLine($"region {i + 1}: R {colors[i].R} G {colors[i].G} B {colors[i].B}");
        extractor.Dispose();
    }
}
