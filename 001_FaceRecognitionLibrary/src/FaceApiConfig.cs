/*
 * Shared constants: the folder where face feature files and snapshots are written, the credentials
 * handed to the tracking, detection and recognition engines, and the marker string meaning no
 * match.
 */
using System;

namespace FaceRecognitionLibrary
{
    class FaceApiConfig
    {
        public static readonly string FaceLibraryPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\\PELRAVEL\\GamingOSD\\faces";

        public const string AppId = "YOUR_APP_ID";
        public const string FtKey = "YOUR_FT_SDK_KEY";
        public const string FdKey = "YOUR_FD_SDK_KEY";
        public const string FrKey = "YOUR_FR_SDK_KEY"; 

        public const string NOT_RECOGNIZED_STRING = "NOT_RECOGNIZED_STRING";
    }
}
