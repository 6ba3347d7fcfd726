// Stand-in for VideoCapLib's webcam (a device), with only the members 001_FaceRecognitionLibrary
// calls: camera 0 serves, in turn and over again, the pictures (.bmp, .png, .jpg) of the folder
// that STUB_CAMERA_DIR names. With no such folder, or another camera index, there is no camera
// and no frame.
using System;
using System.Drawing;
using System.IO;
using System.Linq;

namespace VideoCapLib
{
    public class VideoCaptureAdapter : IDisposable
    {
        private int deviceIndex;
        private string[] frames = new string[0];
        private int next;

        public void SetDeviceIndex(int index)
        {
            deviceIndex = index;
        }

        public void Initialize()
        {
            string folder = Environment.GetEnvironmentVariable("STUB_CAMERA_DIR");
            frames = deviceIndex != 0 || folder == null || !Directory.Exists(folder) ? new string[0] :
                Directory.GetFiles(folder).Where(f => new[] { ".bmp", ".png", ".jpg" }.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f).ToArray();
            next = 0;
        }

        public bool IsActive()
        {
            return frames.Length > 0;
        }

        public Bitmap Retrieve()
        {
            if (frames.Length == 0)
                return null;
            using (var image = Image.FromFile(frames[next++ % frames.Length]))
                return new Bitmap(image);
        }

        public void Dispose()
        {
            frames = new string[0];
        }
    }
}
