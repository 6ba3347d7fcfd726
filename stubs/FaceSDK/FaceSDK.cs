// Stand-in for the face SDK that 001_FaceRecognitionLibrary uses (namespaces
// Stepon.FaceRecognization...), with only the members 001 calls. It is not the vendor's SDK: face
// detection and recognition would outgrow all their callers, so a face is the region of a picture
// that differs from its background (one face per run of such columns), its feature is that region
// scaled to 16x16 grey levels, and two features match by the correlation of their grey levels, so
// the same picture matches and a different one does not. The engines take the app ID and keys as
// given and check no licence.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Stepon.FaceRecognization.Common;
using Stepon.FaceRecognization.Detection;
using Stepon.FaceRecognization.Recognization;
using Stepon.FaceRecognization.Tracking;

namespace Stepon.FaceRecognization.Common
{
    public enum OrientPriority { OP_0_ONLY, OP_ALL_OUT }

    public enum OrientCode { OC_0 }

    public enum ErrorCode { OK, InvalidParam }

    public class Feature : IDisposable
    {
        public byte[] FeatureData { get; internal set; }
        public Rectangle FaceLoaction { get; internal set; }

        public void Dispose()
        {
        }
    }

    public class LocateResult : IDisposable
    {
        public Bitmap OffInput { get; internal set; }
        public Rectangle[] Faces { get; internal set; } = new Rectangle[0];
        public OrientCode[] FacesOrient { get; internal set; } = new OrientCode[0];
        public int FaceCount => Faces.Length;
        public bool HasFace => FaceCount > 0;

        public void Dispose()
        {
        }
    }
}

namespace Stepon.FaceRecognization
{
    /// <summary>Base of the engines: one per app ID and key, as the SDK creates them.</summary>
    public abstract class FaceEngine : IDisposable
    {
        protected FaceEngine(string appId, string key, int memorySize)
        {
            if (string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(key) || memorySize <= 0)
                throw new ArgumentException("The engine needs an app ID, a key and working memory");
        }

        public void Dispose()
        {
        }

        private const int BackgroundTolerance = 40;

        private static bool IsBackground(Color pixel, Color background) =>
            Math.Abs(pixel.R - background.R) + Math.Abs(pixel.G - background.G) + Math.Abs(pixel.B - background.B) <= BackgroundTolerance;

        /// <summary>The regions that differ from the picture's corner colour, one per run of such columns.</summary>
        protected static Rectangle[] FindFaces(Bitmap bitmap)
        {
            Color background = bitmap.GetPixel(0, 0);
            var faces = new List<Rectangle>();
            int start = -1, top = int.MaxValue, bottom = -1;
            for (int x = 0; x <= bitmap.Width; x++)
            {
                int columnTop = int.MaxValue, columnBottom = -1;
                for (int y = 0; x < bitmap.Width && y < bitmap.Height; y++)
                    if (!IsBackground(bitmap.GetPixel(x, y), background))
                    {
                        columnTop = Math.Min(columnTop, y);
                        columnBottom = y;
                    }

                if (columnBottom >= 0)
                {
                    if (start < 0)
                        start = x;
                    top = Math.Min(top, columnTop);
                    bottom = Math.Max(bottom, columnBottom);
                }
                else if (start >= 0)
                {
                    faces.Add(Rectangle.FromLTRB(start, top, x, bottom + 1));
                    start = -1;
                    top = int.MaxValue;
                    bottom = -1;
                }
            }
            return faces.ToArray();
        }

        /// <summary>The face scaled to 16x16 grey levels.</summary>
        protected static byte[] Extract(Bitmap bitmap, Rectangle face)
        {
            const int size = 16;
            var feature = new byte[size * size];
            for (int y = 0; y < size; y++)
                for (int x = 0; x < size; x++)
                {
                    Color c = bitmap.GetPixel(face.X + x * face.Width / size, face.Y + y * face.Height / size);
                    feature[y * size + x] = (byte)((c.R * 30 + c.G * 59 + c.B * 11) / 100);
                }
            return feature;
        }
    }

    public static class LocatorFactory
    {
        public static FaceEngine GetTrackingLocator(string appId, string key, int memorySize, OrientPriority orient, int scale, int maxFaces) =>
            new FaceTracking(appId, key, memorySize);

        public static FaceEngine GetDetectionLocator(string appId, string key, int memorySize, OrientPriority orient, int scale, int maxFaces) =>
            new FaceDetection(appId, key, memorySize);
    }

    public class FaceProcessor
    {
        private readonly FaceTracking tracking;
        private readonly FaceRecognize recognize;

        public FaceProcessor(FaceTracking tracking, FaceRecognize recognize)
        {
            this.tracking = tracking;
            this.recognize = recognize;
        }

        /// <summary>The features of every face in the picture, or null when there is none.</summary>
        public Feature[] LocateExtract(Bitmap bitmap)
        {
            Rectangle[] faces = tracking.Track(bitmap);
            return faces.Length == 0 ? null : faces.Select(f => recognize.ExtractFeature(bitmap, f, OrientCode.OC_0)).ToArray();
        }

        /// <summary>Similarity of two features, 0 to 1: the correlation of their grey levels.</summary>
        public float Match(byte[] feature1, byte[] feature2, bool dispose1, bool dispose2)
        {
            if (feature1 == null || feature2 == null || feature1.Length != feature2.Length)
                return 0;
            double mean1 = feature1.Average(b => (double)b), mean2 = feature2.Average(b => (double)b);
            double cross = 0, var1 = 0, var2 = 0;
            for (int i = 0; i < feature1.Length; i++)
            {
                cross += (feature1[i] - mean1) * (feature2[i] - mean2);
                var1 += (feature1[i] - mean1) * (feature1[i] - mean1);
                var2 += (feature2[i] - mean2) * (feature2[i] - mean2);
            }
            if (var1 == 0 || var2 == 0)
                return var1 == var2 && mean1 == mean2 ? 1 : 0;
            return (float)Math.Max(0, cross / Math.Sqrt(var1 * var2));
        }
    }
}

namespace Stepon.FaceRecognization.Tracking
{
    public class FaceTracking : FaceEngine
    {
        public FaceTracking(string appId, string key, int memorySize) : base(appId, key, memorySize)
        {
        }

        internal Rectangle[] Track(Bitmap bitmap) => FindFaces(bitmap);
    }
}

namespace Stepon.FaceRecognization.Detection
{
    public class FaceDetection : FaceEngine
    {
        public FaceDetection(string appId, string key, int memorySize) : base(appId, key, memorySize)
        {
        }

        public ErrorCode Detect(Bitmap bitmap, ref LocateResult result)
        {
            if (bitmap == null)
                return ErrorCode.InvalidParam;
            Rectangle[] faces = FindFaces(bitmap);
            result = new LocateResult { OffInput = bitmap, Faces = faces, FacesOrient = faces.Select(f => OrientCode.OC_0).ToArray() };
            return ErrorCode.OK;
        }
    }
}

namespace Stepon.FaceRecognization.Recognization
{
    public class FaceRecognize : FaceEngine
    {
        public FaceRecognize(string appId, string key, int memorySize) : base(appId, key, memorySize)
        {
        }

        public Feature ExtractFeature(Bitmap input, Rectangle face, OrientCode orient) =>
            new Feature { FeatureData = Extract(input, face), FaceLoaction = face };
    }
}
