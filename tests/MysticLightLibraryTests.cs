using System;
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
        Assert.Equal(LightingMode.None, LEDMsg.CmdConvert((LEDMsg.CmdMode)300));
    }

    [Fact]
    public void CandidateColor_GroupsWithinToleranceOnEveryChannel()
    {
        var color = new CandidateColor(100, 100, 100);

        Assert.True(color.IsGroupColor(115, 85, 100, 15));
        Assert.False(color.IsGroupColor(100, 100, 116, 15));
        color.Increase();
        Assert.Equal(2, color.Count);
    }

    [Fact]
    public void CommandAttribute_GivesTheColourOffsetsOfATopDownLED()
    {
        // GetColorNumberByte of every command class reads these; TOP_DOWN LED n starts at 95 + 3(n-1)
        CommandAttribute first = CommandAttribute.ExtractAttribute(ModeB_TOP_DOWN_LEDNumberByte.ColorA);
        CommandAttribute last = CommandAttribute.ExtractAttribute(ModeB_TOP_DOWN_LEDNumberByte.ColorX);

        Assert.Equal(new[] { 95, 96, 97 }, new[] { first.Color_R_AttributeValue, first.Color_G_AttributeValue, first.Color_B_AttributeValue });
        Assert.Equal(166, last.Color_B_AttributeValue);
        Assert.Equal(23, CommandAttribute.ExtractAttribute(ModeB_TOP_UP_LEDNumberByte.ColorA).Color_R_AttributeValue);
    }
}
