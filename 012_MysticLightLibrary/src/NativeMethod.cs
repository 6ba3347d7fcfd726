/*
 * Declares the Win32 calls and constants a screen copy needs, in this order: GetDC on the screen,
 * CreateCompatibleDC and CreateBitmap, SelectObject, BitBlt the pixels in, then GetBitmapBits to
 * read them out. None of these wrappers frees anything, so each handle must go back through
 * ReleaseDC, DeleteDC or DeleteObject.
 */
using System;
using System.Runtime.InteropServices;

namespace MysticLightLibrary
{
    /// <summary>
    /// GDI and user32 calls that ScreenColorExtractor uses to copy the desktop into a bitmap.
    /// </summary>
    internal static class NativeMethod
    {
        /// <summary>
        /// GetDeviceCaps with HORZRES or VERTRES gives the size as the DC reports it, and
        /// DESKTOPHORZRES or DESKTOPVERTRES gives the physical desktop size. Their ratio is the
        /// display scale; for example, 2880 against 1920 gives 1.5.
        /// </summary>
        public const int HORZRES = 8;
        public const int VERTRES = 10;
        public const int DESKTOPVERTRES = 117;
        public const int DESKTOPHORZRES = 118;
        /// <summary>
        /// Makes BitBlt copy source pixels unchanged.
        /// </summary>
        public const uint SRCCOPY = 0x00CC0020;

        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateBitmap(int nWidth, int nHeight, uint cPlanes, uint cBitsPerPel, byte[] lpvBits);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hdcDest, int xDest, int yDest, int wDest, int hDest, IntPtr hdcSrc, int xSrc, int ySrc, uint rop);

        [DllImport("gdi32.dll")]
        public static extern int GetBitmapBits(IntPtr hbmp, uint cbBuffer, byte[] lpvBits);
    }
}
