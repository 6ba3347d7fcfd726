/*
 * Shows a live DWM thumbnail of a source window inside a destination window and fits it to a box
 * while keeping the source aspect ratio. One static handle is shared by all methods, so only one
 * thumbnail exists at a time. Register replaces any earlier thumbnail and then calls Update, which
 * can be called again to re-fit; Unregister releases the thumbnail.
 */
using System;

namespace GamingOSDLiteLibrary.DWM
{
    public class ThumbnailUtil
    {
        static IntPtr thumb;

        public static void Register(
            IntPtr Dest,
            IntPtr Src,
            int Left,
            int Top,
            int Right,
            int Bottom,
            int Width,
            int Height)
        {
            // Releases the previous thumbnail first so that registering again does not leave a
            // stale one on screen.
            if (thumb != IntPtr.Zero)
            {
                DWMAPIs.DwmUnregisterThumbnail(thumb);
            }

            if (DWMAPIs.DwmRegisterThumbnail(Dest, Src, out thumb) == 0)
            {
                Update(
                    Left, 
                    Top, 
                    Right, 
                    Bottom, 
                    Width, 
                    Height);
            }
        }

        public static void Unregister()
        {
            if (thumb != IntPtr.Zero)
            {
                DWMAPIs.DwmUnregisterThumbnail(thumb);
                thumb = IntPtr.Zero;
            }
        }

        public static void Update(
            int Left,
            int Top,
            int Right,
            int Bottom,
            int Width,
            int Height)
        {
            if (thumb != IntPtr.Zero)
            {
                DWMAPIs.PSIZE Psize;

                // A failed query or a zero source height stops here, which also keeps the division
                // below from dividing by zero.
                if (DWMAPIs.DwmQueryThumbnailSourceSize(thumb, out Psize) != 0 || Psize.y == 0)
                    return;

                DWMAPIs.DWM_THUMBNAIL_PROPERTIES Dtp;

                Dtp = new DWMAPIs.DWM_THUMBNAIL_PROPERTIES();
                
                Dtp.fVisible = true;
                Dtp.dwFlags = DWMAPIs.DWM_TNP_VISIBLE | DWMAPIs.DWM_TNP_RECTDESTINATION | DWMAPIs.DWM_TNP_OPACITY;
                // 255 is fully opaque.
                Dtp.opacity = 255;
                Dtp.rcDestination = new DWMAPIs.Rect(Left, Top, Right, Bottom);

                // Scales the source to the target height: a 1920x1080 source at Height 540 gives a
                // ratio of 0.5 and an NWidth of 960.
                double NRatio = (double)Height / Psize.y;
                int NWidth = (int)(Psize.x * NRatio);

                // Too wide at that height, so fit to Width instead and trim equal margins from top
                // and bottom: Width 800 gives a height of 450, so 45 is cut from each edge.
                if (NWidth > Width)
                {
                    double NAltRatio = (double)Width / Psize.x;
                    double NAltHeight = Psize.y * NAltRatio;
                    double CutThreshold = Math.Abs((Height - NAltHeight) / 2);

                    Dtp.rcDestination.Top += (int)CutThreshold;
                    Dtp.rcDestination.Bottom -= (int)CutThreshold;
                }
                else
                {
                    // Fits by height: with Width 1000, a 20-pixel margin on each side centers the
                    // 960-wide image.
                    int CenterThreshold = Math.Abs((Width - NWidth) / 2);
                    
                    Dtp.rcDestination.Left += CenterThreshold;
                    Dtp.rcDestination.Right -= CenterThreshold;
                }

                DWMAPIs.DwmUpdateThumbnailProperties(thumb, ref Dtp);
            }
        }
    }
}
