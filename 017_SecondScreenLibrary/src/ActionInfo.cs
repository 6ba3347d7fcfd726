/*
 * A saved window layout: its name, the programs it launches (one per region, in region order), the
 * name of its BoundsType and the monitor it goes to.
 */
using System.Collections.Generic;
using SecondScreenLibrary;

namespace SplitWindowAction
{
    public class ActionInfo
    {
        public string ActionName { get; set; }
        public List<ProcessInfo> ProcessPath { get; set; } = new List<ProcessInfo>();
        public string ActionBound { get; set; }
        public DeviceInfo Device { get; set; }
    }

    /// <summary>
    /// A program of a layout and the number of the region it goes to; only enabled ones are launched.
    /// </summary>
    public class ProcessInfo
    {
        public ProcessInfo(string processPath, string region, bool enabled)
        {
            ProcessPath = processPath;
            Region = region;
            Enabled = enabled;
        }

        public string ProcessPath { get; set; }
        public string Region { get; set; }
        public bool Enabled { get; set; }
    }
}
