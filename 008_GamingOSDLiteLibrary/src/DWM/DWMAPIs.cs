/*
 * Declares the P/Invoke surface for Desktop Window Manager thumbnails: style and property-flag
 * constants, marshaled structs, and four dwmapi.dll entry points. ThumbnailUtil registers a
 * thumbnail with these calls, queries its source size, then sends DWM_THUMBNAIL_PROPERTIES to
 * place it. Each call returns an HRESULT, and callers treat zero as success.
 */
using System;
using System.Runtime.InteropServices;

namespace GamingOSDLiteLibrary.DWM
{
    class DWMAPIs
    {
        /// <summary>
        /// The DWM_TNP values are combined with bitwise OR into DWM_THUMBNAIL_PROPERTIES.dwFlags to
        /// tell DWM which property fields to apply.
        /// </summary>
        public static readonly int GWL_STYLE = -16;
        public static readonly int DWM_TNP_VISIBLE = 8;
        public static readonly int DWM_TNP_OPACITY = 4;
        public static readonly int DWM_TNP_RECTDESTINATION = 1;

        public static readonly ulong WS_VISIBLE = 0x10000000L;
        public static readonly ulong WS_BORDER = 0x00800000L;
        /// <summary>
        /// Mask holding both the border and the visible style bits.
        /// </summary>
        public static readonly ulong TARGETWINDOW = (WS_BORDER | WS_VISIBLE);

        /// <summary>
        /// Edge coordinates in pixels, laid out like the Win32 RECT so it marshals directly; Right
        /// and Bottom are edges, not sizes.
        /// </summary>
        internal struct Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            internal Rect(int left, int top, int right, int bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }
        }

        /// <summary>
        /// Field order must match the native struct; the bool fields marshal as 4-byte BOOL by
        /// default.
        /// </summary>
        internal struct DWM_THUMBNAIL_PROPERTIES
        {
            public int dwFlags;
            public Rect rcDestination;
            public Rect rcSource;
            public byte opacity;
            public bool fVisible;
            public bool fSourceClientAreaOnly;
        }

        internal struct PSIZE
        {
            public int x;
            public int y;
        }

        [DllImport("dwmapi.dll")]
        public static extern int DwmRegisterThumbnail(
            IntPtr dest,
            IntPtr src,
            out IntPtr thumb);

        [DllImport("dwmapi.dll")]
        public static extern int DwmUnregisterThumbnail(
            IntPtr thumb);

        [DllImport("dwmapi.dll")]
        public static extern int DwmQueryThumbnailSourceSize(
            IntPtr thumb,
            out PSIZE size);

        [DllImport("dwmapi.dll")]
        public static extern int DwmUpdateThumbnailProperties(
            IntPtr hThumb,
            ref DWM_THUMBNAIL_PROPERTIES props);
    }
}
