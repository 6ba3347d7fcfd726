using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace MNTScalerCmdMgr
{
    /// <summary>
    /// Provides static methods for parsing scaler command JSON strings.
    /// </summary>
    public static class CommandParser
    {
        /// <summary>
        /// Parses a JSON string that might represent a single ScalerCommand object
        /// or an array of ScalerCommand objects into a List<ScalerCommand>.
        /// Returns an empty list if input is null, empty, or parsing fails.
        /// </summary>
        /// <param name="commandJson">The JSON string to parse.</param>
        /// <returns>A list of ScalerCommand objects.</returns>
        public static List<ScalerCommand> ParseCommands(string commandJson)
        {
            if (string.IsNullOrWhiteSpace(commandJson))
            {
                Debug.WriteLine("[CommandParser] Error: Input JSON string is null or empty.");
                return new List<ScalerCommand>(); // Return empty list
            }

            try
            {
                // Trim potential leading/trailing whitespace which can cause issues
                commandJson = commandJson.Trim();

                // Check if it's an array
                if (commandJson.StartsWith("["))
                {
                    List<ScalerCommand> commands = JsonConvert.DeserializeObject<List<ScalerCommand>>(commandJson);
                    return commands ?? new List<ScalerCommand>(); // Return empty list if null
                }
                else
                {
                    // Assume it's a single object
                    ScalerCommand command = JsonConvert.DeserializeObject<ScalerCommand>(commandJson);
                    // Wrap the single command in a list, or return empty list if null
                    return command != null ? new List<ScalerCommand> { command } : new List<ScalerCommand>();
                }
            }
            catch (JsonReaderException jex)
            {
                Debug.WriteLine($"[CommandParser] Error parsing JSON: {jex.Message}");
                Debug.WriteLine($"[CommandParser] Invalid JSON string: {commandJson}");
                return new List<ScalerCommand>(); // Return empty list on error
            }
            catch (Exception ex) // Catch other potential exceptions during deserialization
            {
                Debug.WriteLine($"[CommandParser] Unexpected error during parsing: {ex.Message}");
                Debug.WriteLine($"[CommandParser] Input string: {commandJson}");
                return new List<ScalerCommand>(); // Return empty list on error
            }
        }

        /// <summary>
        /// Parses a single JSON string into a ScalerCommand object.
        /// </summary>
        /// <param name="commandJson">The JSON string representing a scaler command.</param>
        /// <returns>A ScalerCommand object, or null if deserialization fails.</returns>
        public static ScalerCommand ParseCommand(string commandJson)
        {
            if (string.IsNullOrWhiteSpace(commandJson))
            {
                Debug.WriteLine("[CommandParser] Error: Input JSON string is null or empty.");
                return null;
            }

            try
            {
                ScalerCommand command = JsonConvert.DeserializeObject<ScalerCommand>(commandJson);
                if (command == null)
                {
                    Debug.WriteLine($"[CommandParser] Warning: Deserialization resulted in null for input: {commandJson}");
                }
                return command;
            }
            catch (JsonReaderException jex)
            {
                Debug.WriteLine($"[CommandParser] Error parsing JSON: {jex.Message}");
                Debug.WriteLine($"[CommandParser] Invalid JSON string: {commandJson}");
                return null;
            }
            catch (Exception ex) // Catch other potential exceptions during deserialization
            {
                Debug.WriteLine($"[CommandParser] Unexpected error during parsing: {ex.Message}");
                Debug.WriteLine($"[CommandParser] Input string: {commandJson}");
                return null;
            }
        }
    }
}
