using System;
using System.IO;
using MNTScalerCmdMgr;

// Reads the JSON file named on the command line and prints each scaler command in it.
class Program
{
    static void Main(string[] args)
    {
        foreach (ScalerCommand command in CommandParser.ParseCommands(File.ReadAllText(args[0])))
            Console.WriteLine(command);
    }
}
