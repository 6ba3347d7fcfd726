/*
 * Checks the JSON command parser and the type naming of ScalerCommand. ParseCommands accepts one
 * object or an array and maps CmdType, CmdValue and CmdByte onto each command in order.
 * ParseCommand returns null for an array or broken text.
 */
using MNTScalerCmdMgr;
using Xunit;

public class MNTScalerCmdMgrTests
{
    [Fact]
    public void ParseCommands_ReadsOneObjectOrAnArrayInOrder()
    {
        Assert.Single(CommandParser.ParseCommands("{\"CmdType\":16,\"CmdValue\":50}"));

        var commands = CommandParser.ParseCommands(
            "[{\"CmdType\":16,\"CmdValue\":50,\"CmdByte\":\"0A\"},{\"CmdType\":17,\"CmdValue\":70}]");

        Assert.Equal(2, commands.Count);
        Assert.Equal(16, commands[0].CommandType);
        Assert.Equal(50, commands[0].CommandValue);
        Assert.Equal("0A", commands[0].CommandByte);
        Assert.Equal(17, commands[1].CommandType);
        // A missing CmdByte key leaves the property null, not an empty string.
        Assert.Null(commands[1].CommandByte);
    }

    [Theory]
    [InlineData("  ")]
    [InlineData("null")]
    [InlineData("{\"CmdType\":")]
    public void ParseCommands_GivesAnEmptyListForNothingUsable(string json)
    {
        // Whitespace, a JSON null and a truncated object each give an empty list, with no null and
        // no exception.
        Assert.Empty(CommandParser.ParseCommands(json));
    }

    [Fact]
    public void ParseCommand_TakesOnlyOneObject()
    {
        Assert.Equal(50, CommandParser.ParseCommand("{\"CmdType\":50,\"CmdValue\":3}").CommandType);
        Assert.Null(CommandParser.ParseCommand("[{\"CmdType\":50}]"));
        Assert.Null(CommandParser.ParseCommand("{broken"));
    }

    [Fact]
    public void GetCommandTypeName_NamesKnownTypesOnly()
    {
        Assert.Equal("Brightness", new ScalerCommand { CommandType = 16 }.GetCommandTypeName());
        Assert.Equal("Unknown", new ScalerCommand { CommandType = 1 }.GetCommandTypeName());
    }
}
