/*
 * Checks the lighting library's mode conversions, colour grouping, per-LED byte offsets and screen
 * sampling. LEDMsg maps CmdMode and LightingMode to each other by number. For ScreenColorExtractor
 * the test writes a four-colour binary PPM, points STUB_DESKTOP at it, calls Init once and then
 * extracts regions.
 */
using System;
using System.IO;
using System.Linq;
using MysticLightLibrary;
using MysticLightLibrary.Command;
using Xunit;

public class MysticLightLibraryTests
{
    [Fact]
    public void LEDMsg_ConvertsModesByNumberBothWays()
    {
        Assert.Equal(LightingMode.Water_Drop, LEDMsg.CmdConvert(LEDMsg.CmdMode.Water_Drop));
        Assert.Equal(LEDMsg.CmdMode.Marquee, LEDMsg.LEDMsgConvert(LightingMode.Marquee));
        Assert.Equal(LightingMode.None, LEDMsg.CmdConvert(LEDMsg.CmdMode.None));
    }

    [Fact]
    public void LEDMsg_CmdConvert_FailsToNoneForANumberPastAByte()
    {
        // 300 does not fit in a byte, so the conversion falls back to None.
        Assert.Equal(LightingMode.None, LEDMsg.CmdConvert((LEDMsg.CmdMode)300));
    }

    [Fact]
    public void CandidateColor_GroupsWithinToleranceOnEveryChannel()
    {
        var color = new CandidateColor(100, 100, 100);

        // The tolerance of 15 applies to each channel separately: 115 and 85 are exactly 15 away
        // and pass, while 116 on blue is 16 away and fails.
        Assert.True(color.IsGroupColor(115, 85, 100, 15));
        Assert.False(color.IsGroupColor(100, 100, 116, 15));
        // A new candidate starts with Count 1, so one Increase gives 2.
        color.Increase();
        Assert.Equal(2, color.Count);
    }

    [Fact]
    public void CommandAttribute_GivesTheColourOffsetsOfATopDownLED()
    {
        // GetColorNumberByte of every command class reads these; TOP_DOWN LED n starts at 95 + 3(n-1)
        CommandAttribute first = CommandAttribute.ExtractAttribute(ModeB_TOP_DOWN_LEDNumberByte.ColorA);
        CommandAttribute last = CommandAttribute.ExtractAttribute(ModeB_TOP_DOWN_LEDNumberByte.ColorX);

        // ColorX ends at 166, which is 95 + 3(24 - 1) + 2, the blue byte of LED 24.
        Assert.Equal(new[] { 95, 96, 97 }, new[] { first.Color_R_AttributeValue, first.Color_G_AttributeValue, first.Color_B_AttributeValue });
        Assert.Equal(166, last.Color_B_AttributeValue);
        Assert.Equal(23, CommandAttribute.ExtractAttribute(ModeB_TOP_UP_LEDNumberByte.ColorA).Color_R_AttributeValue);
    }

    [Fact]
    public void ScreenColorExtractor_GivesEachRegionItsOwnColourInOrder()
    {
        // a 256x160 desktop (stubs/native/gdi32.c): rows from 32 to 96 red | green, below blue | yellow
        int[][] colours = { new[] { 220, 40, 40 }, new[] { 40, 180, 60 }, new[] { 50, 80, 220 }, new[] { 210, 190, 40 } };
        string desktop = Path.GetTempFileName();
        // Writes a P6 header, then RGB bytes row by row. Rows with y below 96 use the top pair of
        // colours, and the left half of each row uses the first colour of its pair.
        void Draw(int width)
        {
            using (var file = File.Create(desktop))
            {
                byte[] header = System.Text.Encoding.ASCII.GetBytes($"P6\n{width} 160\n255\n");
                file.Write(header, 0, header.Length);
                for (int y = 0; y < 160; y++)
                    for (int x = 0; x < width; x++)
                        foreach (int channel in colours[(y < 96 ? 0 : 2) + (x < width / 2 ? 0 : 1)])
                            file.WriteByte((byte)channel);
            }
        }
        Draw(256);
        Environment.SetEnvironmentVariable("STUB_DESKTOP", desktop);
        var extractor = new ScreenColorExtractor();
        try
        {
            extractor.Init();
            extractor.ExtractAllRegionColors(2, 2, out var regions);
            // A 2 by 2 split gives the regions in row order (top left, top right, bottom left,
            // bottom right), each equal to its drawn colour.
            Assert.Equal(colours, regions.Select(c => new[] { c.R, c.G, c.B }).ToArray());

            extractor.ExtractAllRegionColors(0, 2, out regions);
            // A zero count gives an empty list rather than an error.
            Assert.Empty(regions);

            // the desktop grows after Init: the bitmap grows with it
            Draw(512);
            extractor.ExtractAllRegionColors(2, 2, out regions);
            Assert.Equal(colours, regions.Select(c => new[] { c.R, c.G, c.B }).ToArray());
        }
        finally
        {
            extractor.Dispose();
            Environment.SetEnvironmentVariable("STUB_DESKTOP", null);
            File.Delete(desktop);
        }
    }
}
