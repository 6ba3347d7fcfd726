/*
 * A window's icon as a BitmapImage for the window list, or null when it has none.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;

namespace SecondScreenLibrary
{
    /// <summary>
    /// Both public methods go through ToImage, so a zero handle or one that cannot be converted
    /// gives null rather than an exception.
    /// </summary>
    class WindowIcon
    {
        private const int WM_GETICON = 0x007F;
        private const int ICON_SMALL = 0;
        private const int ICON_BIG = 1;
        private const int ICON_SMALL2 = 2;
        /// <summary>
        /// Index of the icon stored with the window's class, the last place GetWindowIcon looks.
        /// </summary>
        private const int GCL_HICON = -14;

        [DllImport("user32.dll")] private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "GetClassLongPtr")] private static extern IntPtr GetClassLongPtr(IntPtr hWnd, int index);
        /// <summary>
        /// 32-bit user32 exports only GetClassLong and 64-bit user32 exports GetClassLongPtr, so
        /// GetWindowIcon chooses between the two by IntPtr.Size.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetClassLong")] private static extern IntPtr GetClassLong(IntPtr hWnd, int index);

        public static BitmapImage GetWindowBigIcon(IntPtr hWnd)
        {
            // Asks only for the large icon the window itself gives, with no class-icon fallback,
            // so it can give null for a window where GetWindowIcon finds an icon.
            return ToImage(SendMessage(hWnd, WM_GETICON, (IntPtr)ICON_BIG, IntPtr.Zero));
        }

        public static BitmapImage GetWindowIcon(IntPtr hWnd)
        {
            // Tries ICON_SMALL2, then ICON_SMALL, then the class icon, and uses the first handle
            // that is not zero.
            IntPtr icon = SendMessage(hWnd, WM_GETICON, (IntPtr)ICON_SMALL2, IntPtr.Zero);
            if (icon == IntPtr.Zero)
                icon = SendMessage(hWnd, WM_GETICON, (IntPtr)ICON_SMALL, IntPtr.Zero);
            if (icon == IntPtr.Zero)
                icon = IntPtr.Size == 4 ? GetClassLong(hWnd, GCL_HICON) : GetClassLongPtr(hWnd, GCL_HICON);
            return ToImage(icon);
        }

        private static BitmapImage ToImage(IntPtr icon)
        {
            if (icon == IntPtr.Zero)
                return null;
            try
            {
                // Icon.FromHandle does not own the handle, so disposing the bitmap here leaves the
                // window's icon alive.
                using (var bitmap = System.Drawing.Icon.FromHandle(icon).ToBitmap())
                using (var stream = new MemoryStream())
                {
                    // PNG keeps the icon's transparency when WPF decodes it.
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    var image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    // Gets its own copy of the bytes because the using block disposes stream; with
                    // OnLoad the image is decoded at EndInit and needs no stream afterwards.
                    image.StreamSource = new MemoryStream(stream.ToArray());
                    image.EndInit();
                    // A frozen image can be used from threads other than the one that made it.
                    image.Freeze();
                    return image;
                }
            }
            catch
            {
                // A failed conversion is treated the same as a window with no icon.
                return null;
            }
        }
    }
}
