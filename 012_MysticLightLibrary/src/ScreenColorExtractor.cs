/*
 * Captures the desktop into a 32-bit memory bitmap, splits it into a grid of regions and picks one
 * representative color per region. Init sizes a GDI bitmap and byte buffer to the physical screen
 * resolution. ExtractAllRegionColors rechecks that resolution, rebuilds both through Dispose and
 * Init when it changed, and then copies the screen into the buffer. ArrangeRegions lays out the
 * grid with horizontal values in bytes, not pixels. ExtractColor samples every 32nd row and 32nd
 * pixel, skips near-black and near-white samples, and groups the rest by tolerance so the most
 * frequent group wins. Init must run before the first extraction.
 */
namespace MysticLightLibrary
{
    using System.Collections.Generic;
    using System.Drawing;
    using System;

    public class ScreenColorExtractor
    {
        /// <summary>
        /// Tolerance is passed to IsGroupColor when grouping samples; 75 and 200 are the thresholds
        /// that IsFilter applies to all three channels together.
        /// </summary>
        private const int COLOR_TOLERANCE_RANGE = 15;
        private const int COLOR_LOWER_BOUND = 75;
        private const int COLOR_UPPER_BOUND = 200;
        /// <summary>
        /// The horizontal step is in bytes, so 128 bytes is 32 pixels at 4 bytes per pixel; rows
        /// step by 32, and the top 32 rows are never sampled.
        /// </summary>
        private const int SAMPLE_HORIZONTAL_OFFSET = 128;
        private const int SAMPLE_VERTICAL_OFFSET = 32;
        private const int SAMPLE_VERTICAL_START_INDEX = 32;
        private const uint BYTE_COUNT_PER_PIXEL = 4;
        private const uint BIT_COUNT_PER_BYTE = 8;

        private int m_nScreenWidth;
        private int m_nScreenHeight;

        IntPtr m_hMemBmp = IntPtr.Zero;
        IntPtr m_hDesktopDC = IntPtr.Zero;
        IntPtr m_hMemDC = IntPtr.Zero;
        /// <summary>
        /// Holds the object that SelectObject displaced from the memory DC; Dispose puts it back
        /// before deleting the bitmap.
        /// </summary>
        IntPtr m_OldObj = IntPtr.Zero;
        /// <summary>
        /// Raw copy of the bitmap: 4 bytes per pixel, with each row width*4 bytes long and no gap
        /// between rows.
        /// </summary>
        byte[] m_pMemBuffer;
        int m_bitmapBufferLength;
        public void Init()
        {
            GetPhysicalScreenbounds();

            m_hDesktopDC = NativeMethod.GetDC(IntPtr.Zero);
            // 8 bits times 4 bytes gives 32 bits per pixel, which matches the buffer size computed
            // below.
            m_hMemBmp = NativeMethod.CreateBitmap(m_nScreenWidth, m_nScreenHeight, 1, BIT_COUNT_PER_BYTE * BYTE_COUNT_PER_PIXEL, null);
            m_hMemDC = NativeMethod.CreateCompatibleDC(m_hDesktopDC);
            m_OldObj = NativeMethod.SelectObject(m_hMemDC, m_hMemBmp);

            m_bitmapBufferLength = m_nScreenWidth * m_nScreenHeight * (Int32)BYTE_COUNT_PER_PIXEL;
            m_pMemBuffer = new byte[m_bitmapBufferLength];
        }

        public void Dispose()
        {
            // The bitmap is deselected first, because a GDI object should not be deleted while it
            // is still selected into a DC.
            NativeMethod.SelectObject(m_hMemDC, m_OldObj);
            NativeMethod.DeleteObject(m_hMemBmp);
            NativeMethod.DeleteDC(m_hMemDC);
            NativeMethod.ReleaseDC(IntPtr.Zero, m_hDesktopDC);

            m_pMemBuffer = null;
        }

        private void GetPhysicalScreenbounds()
        {
            Graphics currentGraphics = Graphics.FromHwnd(IntPtr.Zero);
            IntPtr desktop = currentGraphics.GetHdc();

            int logicalScreenWidth = NativeMethod.GetDeviceCaps(desktop, NativeMethod.HORZRES);
            int logicalScreenHeight = NativeMethod.GetDeviceCaps(desktop, NativeMethod.VERTRES);
            // Only the DESKTOP* values are stored, so the size is in physical pixels even when
            // display scaling makes the logical resolution smaller.
            int screenWidth = NativeMethod.GetDeviceCaps(desktop, NativeMethod.DESKTOPHORZRES);
            int screenHeight = NativeMethod.GetDeviceCaps(desktop, NativeMethod.DESKTOPVERTRES);
            m_nScreenWidth = screenWidth;
            m_nScreenHeight = screenHeight;

            currentGraphics.ReleaseHdc();
            currentGraphics.Dispose();
        }

        public void ExtractAllRegionColors(int columnCount, int rowCount, out List<CandidateColor> regionColorList)
        {
            int bitmapWidth = m_nScreenWidth, bitmapHeight = m_nScreenHeight;
            // Bounds are re-read before each capture; if the resolution changed, the bitmap and
            // buffer are rebuilt so that BitBlt and the buffer indexing match the new size.
            GetPhysicalScreenbounds();
            if (m_nScreenWidth != bitmapWidth || m_nScreenHeight != bitmapHeight)
            {
                Dispose();
                Init();
            }

            regionColorList = new List<CandidateColor>();

            NativeMethod.BitBlt(m_hMemDC, 0, 0, m_nScreenWidth, m_nScreenHeight, m_hDesktopDC, 0, 0, NativeMethod.SRCCOPY);
            NativeMethod.GetBitmapBits(m_hMemBmp, (UInt32)m_bitmapBufferLength, m_pMemBuffer);

            // This is the row stride in bytes, so a 1920-pixel-wide screen gives 7680; region X
            // and Width are measured in these bytes.
            var totalWidth = m_nScreenWidth * (Int32)BYTE_COUNT_PER_PIXEL; 

            var regionList = ArrangeRegions(columnCount, rowCount, m_nScreenHeight, totalWidth);

            // With non-positive counts the caller gets an empty list, not null.
            if (regionList == null)
                return;

            foreach (var region in regionList)
            {
                var regionColor = ExtractColor(region.X, region.Y, region.Width, region.Height, totalWidth);
                regionColorList.Add(regionColor);
            }
        }

        private List<Rectangle> ArrangeRegions(int columnCount, int rowCount, int totalHeight, int totalWidth)
        {
            if (columnCount <= 0 || rowCount <= 0)
                return null;

            List<Rectangle> regionList = new List<Rectangle>();

            totalHeight = totalHeight - SAMPLE_VERTICAL_START_INDEX;

            try
            {
                // Sizes are rounded down to multiples of the steps; for 1920x1080 with 4 columns
                // and 2 rows, height 1048 gives floor(32.75)=32, then 32/2=16, then 512 rows;
                // width 7680 gives 60, then 15, then 1920 bytes (480 pixels). Any exception here
                // makes the method return null.
                var sampleHeight = Math.Floor(Math.Floor(totalHeight / 32.0) / rowCount) * 32;
                var sampleWidth = Math.Floor(Math.Floor(totalWidth / 128.0) / columnCount) * SAMPLE_HORIZONTAL_OFFSET;

                for (int row = 0; row < rowCount; row++)
                {
                    for (int column = 0; column < columnCount; column++)
                    {
                        var x = column * sampleWidth;
                        // Because x is a multiple of 128, every sampled offset falls on a pixel
                        // boundary.
                        var y = row * sampleHeight + SAMPLE_VERTICAL_START_INDEX;
                        var regionWidth = (int)sampleWidth;
                        var regionHeight = (int)sampleHeight;

                        regionList.Add(new Rectangle((int)x, (int)y, regionWidth, regionHeight));
                    }
                }
            }
            catch
            {
                return null;
            }

            return regionList;
        }

        private CandidateColor ExtractColor(int x, int y, int width, int height, int totalWidth)
        {
            List<CandidateColor> candidateList = new List<CandidateColor>();
            CandidateColor firstColor = null;
            var totalOffset = 0;

            var maxX = x + width;
            var maxY = y + height;

            // Each sample reads the bytes at row*stride+byteColumn in blue, green, red order; the
            // fourth byte is not read.
            for (var i = y; i < maxY; i = i + SAMPLE_VERTICAL_OFFSET)
            {
                totalOffset = i * totalWidth;
                for (var j = x; j < maxX; j = j + SAMPLE_HORIZONTAL_OFFSET)
                {
                    var offset = totalOffset + j;
                    var b = m_pMemBuffer[offset];
                    var g = m_pMemBuffer[offset + 1];
                    var r = m_pMemBuffer[offset + 2];

                    if (IsFilter(r, g, b))
                    {
                        // Only the first filtered sample is kept, and it serves as the fallback
                        // when every sample was filtered.
                        if (firstColor == null)
                            firstColor = new CandidateColor(r, g, b);
                        continue;
                    }

                    UpdateCandidateColor(r, g, b, candidateList);
                   
                }
            }

            var extractedColor = FindExtractedColorByCount(candidateList);
            // This branch runs when no sample passed the filter: the first filtered color is used,
            // or 0,0,0 if the region held no samples.
            if (extractedColor == null)
            {
                var firstB = firstColor != null ? firstColor.B : 0;
                var firstG = firstColor != null ? firstColor.G : 0;

                extractedColor = new CandidateColor(firstColor != null ? firstColor.R : 0, firstG, firstB);
            }

            return extractedColor;
        }

        private bool IsFilter(int r, int g, int b)
        {
            // A pixel is dropped only if all three channels are dark or all three are bright;
            // (250,250,100) is kept.
            if (r < COLOR_LOWER_BOUND && g < COLOR_LOWER_BOUND && b < COLOR_LOWER_BOUND)
                return true;
            if (r > COLOR_UPPER_BOUND && g > COLOR_UPPER_BOUND && b > COLOR_UPPER_BOUND)
                return true;
            return false;
        }

        private CandidateColor FindCandidateColor(int r, int g, int b, List<CandidateColor> candidateList)
        {
            foreach (var candidateColor in candidateList)
            {
                // The first match wins, so a sample joins the earliest candidate that accepts it
                // even if a later candidate is closer.
                if (candidateColor.IsGroupColor(r, g, b, COLOR_TOLERANCE_RANGE))
                {
                    return candidateColor;
                }
            }
            return null;
        }

        private CandidateColor FindExtractedColorByCount(List<CandidateColor> candidateList)
        {
            CandidateColor retVal = null;
            foreach (var candidateColor in candidateList)
            {
                // The comparison is strict, so on equal counts the earliest-created candidate is
                // kept; an empty list returns null.
                if (retVal == null || candidateColor.Count > retVal.Count)
                {
                    retVal = candidateColor;
                }
            }
            return retVal;
        }

        private void UpdateCandidateColor(int sourceR, int sourceG, int sourceB, List<CandidateColor> candidateList)
        {
            var candidateColor = FindCandidateColor(sourceR, sourceG, sourceB, candidateList);
            // A sample that no candidate accepts starts a new candidate; otherwise the matching
            // candidate's count is raised.
            if (candidateColor == null)
            {
                candidateList.Add(new CandidateColor(sourceR, sourceG, sourceB));
                return;
            }

            candidateColor.Increase();
        }
    }
}
