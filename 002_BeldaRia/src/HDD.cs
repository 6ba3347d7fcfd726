/*
 * Holds one drive's identity and health flag, along with a table of SMART attributes keyed by
 * attribute number. Each attribute starts as a named Smart with every value at zero. Every HDD
 * builds its own table and its own Smart objects, so filling one drive's values leaves other
 * drives untouched. Readers can use HasData to tell filled attributes from ones still at zero. Two
 * numbers can carry the same name, so look entries up by key, not by name.
 */
using System.Collections.Generic;

namespace BeldaRia
{
    /// <summary>
    /// A hard drive and its SMART attributes, as the log writes them.
    /// </summary>
    public class HDD
    {
        public string Model { get; set; }
        public string Type { get; set; }
        public string PnPId { get; set; }
        public string Serial { get; set; }
        /// <summary>
        /// Set by the caller; nothing in this class derives it from the attributes' own IsOK flags.
        /// </summary>
        public bool IsOK { get; set; }

        /// <summary>
        /// The SMART attributes by number; WMI's data fills the ones it reports.
        /// </summary>
        public Dictionary<int, Smart> Attributes { get; } = new Dictionary<int, Smart>
        {
            { 0x01, new Smart("Read Error Rate") },
            { 0x02, new Smart("Throughput Performance") },
            { 0x03, new Smart("Spin-Up Time") },
            { 0x04, new Smart("Start/Stop Count") },
            { 0x05, new Smart("Reallocated Sectors Count") },
            { 0x07, new Smart("Seek Error Rate") },
            { 0x08, new Smart("Seek Time Performance") },
            { 0x09, new Smart("Power-On Hours") },
            { 0x0A, new Smart("Spin Retry Count") },
            { 0x0C, new Smart("Power Cycle Count") },
            { 0xAA, new Smart("Available Reserved Space") },
            { 0xAB, new Smart("Program Fail Count") },
            { 0xAC, new Smart("Erase Fail Count") },
            { 0xAE, new Smart("Unexpected Power Loss Count") },
            { 0xB1, new Smart("Wear Range Delta") },
            { 0xB7, new Smart("SATA Downshift Error Count") },
            { 0xB8, new Smart("End-to-End Error") },
            { 0xBB, new Smart("Reported Uncorrectable Errors") },
            { 0xBC, new Smart("Command Timeout") },
            { 0xBE, new Smart("Airflow Temperature") },
            { 0xC0, new Smart("Power-off Retract Count") },
            { 0xC1, new Smart("Load Cycle Count") },
            { 0xC2, new Smart("Temperature") },
            { 0xC4, new Smart("Reallocation Event Count") },
            { 0xC5, new Smart("Current Pending Sector Count") },
            { 0xC6, new Smart("Uncorrectable Sector Count") },
            { 0xC7, new Smart("UltraDMA CRC Error Count") },
            { 0xE8, new Smart("Available Reserved Space") },
            { 0xE9, new Smart("Media Wearout Indicator") },
            { 0xF1, new Smart("Total LBAs Written") },
            { 0xF2, new Smart("Total LBAs Read") }
        };
    }

    /// <summary>
    /// One SMART attribute of a drive.
    /// </summary>
    public class Smart
    {
        /// <summary>
        /// Takes only the name; Current, Worst, Threshold and Data start at zero, so HasData starts
        /// false.
        /// </summary>
        public Smart(string attribute)
        {
            Attribute = attribute;
        }

        public string Attribute { get; }
        public int Current { get; set; }
        public int Worst { get; set; }
        public int Threshold { get; set; }
        public int Data { get; set; }
        /// <summary>
        /// Per-attribute verdict, set from outside like the drive's IsOK.
        /// </summary>
        public bool IsOK { get; set; }

        public bool HasData
        {
            // Any one nonzero value makes it true. For example, Data = 5 with the rest at 0 gives
            // true, while all four at 0 gives false. An attribute whose real values are all zero
            // therefore reads the same as one never filled.
            get { return Current != 0 || Worst != 0 || Threshold != 0 || Data != 0; }
        }
    }
}
