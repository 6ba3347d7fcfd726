/*
 * Runs face recognition on a TaskBase worker thread. onTaskStarted initializes the facade and
 * camera, then loops over webcam frames about every 200 ms. A frame is handled in one of three
 * ways: enrolled once as a new user, then stop; marked and raised through onVideoCaptured in
 * preview mode; or verified until the first match, then stop. The finally block always disposes
 * the facade and camera and raises onTaskFinished. The caller reads Result, MatchedUserName,
 * SavedUserName or IsWebcamNotAvailable afterwards.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using VideoCapLib;
using System.IO;

namespace FaceRecognitionLibrary
{
    public class FaceRecTask : TaskBase
    {
        private VideoCaptureAdapter VideoCapHandler = new VideoCaptureAdapter();
        private FaceRecFacade FaceRcFacade = new FaceRecFacade();
        /// <summary>
        /// The same FaceFeature instance is handed to the facade in the constructor, so
        /// SetUserFaceFiles here decides what the facade's Initialize loads.
        /// </summary>
        private FaceFeature CurFaceFeature = new FaceFeature();
        private string userName = "";
        private string savedUserName = string.Empty;
        private string matchedUserName = string.Empty;

        public delegate void dlg_onVideoCaptured(Bitmap bmp);
        public delegate void dlg_onTaskFinished();
        public delegate void dlg_onInitFailed();
        public event dlg_onVideoCaptured onVideoCaptured;
        public event dlg_onTaskFinished onTaskFinished;
        public event dlg_onInitFailed onInitFailed;

        public FaceRecTask()
        {
            FaceRcFacade.SetFaceFeature(CurFaceFeature);
        }

        public string MatchedUserName
        {
            get { return matchedUserName; }
        }

        public string SavedUserName
        {
            get { return savedUserName; }
        }

        private bool bCreateUserEnabled = false;
        private bool bPreviewEnabled = false;
        private bool isWebcamNotAvailable = false;
        private bool bResult = false;

        public bool IsWebcamNotAvailable
        {
            get { return isWebcamNotAvailable; }
        }
        public bool Result
        {
            get { return bResult; }
        }

        public void EnablePreview()
        {
            bPreviewEnabled = true;
        }

        public void SetVideoDevIndex(int devIdx)
        {
            VideoCapHandler.SetDeviceIndex(devIdx);
        }

        public void SetUserFaceFiles(List<string> userFileList)
        {
            CurFaceFeature.SetUserFaceFiles(userFileList);
        }

        /// <summary>
        /// Only arms enrolment: the next captured frame is used for it, and the loop then ends
        /// whether or not enrolment succeeded.
        /// </summary>
        public void SaveUserFeature(string userName)
        {
            this.userName = userName;
            setCreateUserEnable(true);
        }

        public void DeleteUserFeature(string userName)
        {
            FaceRcFacade.DeleteFeature(userName);
        }

        /// <summary>
        /// Does not abort the thread. Clearing IsRunning lets the loop exit at its next check and
        /// still run its cleanup and onTaskFinished.
        /// </summary>
        public override void Close()
        {
            IsRunning = false;
        }

        protected override void onTaskStarted()
        {
            // On failure, the camera is still initialized and the loop is entered. Because
            // IsRunning is already false, the loop exits immediately, and its finally disposes
            // everything and raises onTaskFinished.
            if (FaceRcFacade.Initialize() == false)
            {
                IsRunning = false;
                if (onInitFailed != null)
                    onInitFailed();
            }

            VideoCapHandler.Initialize();
            FaceRecognitionLoop();
        }

        private void FaceRecognitionLoop()
        {
            try
            {
                while (IsRunning)
                {
                    Bitmap bmp = WaitForBitmapRetrieved();
                    // A null frame means three retrieval attempts failed, so the task flags the
                    // webcam as unavailable and stops.
                    if (bmp == null)
                    {
                        setWebcamNotAvailable(true); 
                        break;
                    }

                    if (bCreateUserEnabled)
                    {
                        CreateUser(bmp);
                        break;
                    }
                    else
                    {
                        ProcessFaceRecognition(bmp);
                        // In preview mode bResult is never set, so the loop keeps running until
                        // Close or a camera failure.
                        if (Result) break;
                    }
                    Thread.Sleep(200);
                }
            }
            catch { }
            finally
            {
                IsRunning = false;
                FaceRcFacade.Dispose();
                VideoCapHandler.Dispose();
                if (onTaskFinished != null)
                    onTaskFinished();
            }
        }


        /// <summary>
        /// Up to three attempts with a 300 ms pause after each failure, so a missing camera costs
        /// about 900 ms before null is returned.
        /// </summary>
        private Bitmap WaitForBitmapRetrieved()
        {
            Bitmap bitmap = null;
            for (int retry = 0; retry < 3; retry++)
            {
                bitmap = RetrieveWebcamBitmap();
                if (bitmap != null) break;
                Thread.Sleep(300);
            }

            return bitmap;
        }

        private Bitmap RetrieveWebcamBitmap()
        {
            Bitmap bitmap = null;

            try
            {
                // An inactive capture device yields null rather than an exception, which feeds the
                // retry loop above.
                if (VideoCapHandler.IsActive())
                {
                    bitmap = VideoCapHandler.Retrieve();
                }
            }
            catch { }

            return bitmap;
        }

        private void CreateUser(Bitmap bitmap)
        {
            try
            {
                bResult = SaveUserFaceFeature(bitmap);
                if (bResult)
                    savedUserName = userName;
                else
                    savedUserName = string.Empty;
            }
            catch { }
        }

        private void ProcessFaceRecognition(Bitmap bitmap)
        {
            try
            {
                if (bPreviewEnabled)
                {
                    FaceRcFacade.MarkFaceLocation(bitmap);
                    if (onVideoCaptured != null)
                        onVideoCaptured(bitmap);
                }
                else
                {
                    // Verify always assigns the out value, so matchedUserName holds the no-match
                    // marker after a failed attempt.
                    bResult = FaceRcFacade.Verify(bitmap, out matchedUserName);
                }
            }
            catch { }
        }

        private bool SaveUserFaceFeature(Bitmap bmp)
        {
            byte[] featureData;
            bool bRetValue = false;

            if (FaceRcFacade.CreateFaceFeature(bmp, this.userName, out featureData))
            {
                bRetValue = true;

                // SaveFeature runs before SaveImage, and its Save creates the library folder that
                // the .bmp is then written into.
                FaceRcFacade.SaveFeature(this.userName, featureData);
                SaveImage(bmp);
                // The enrol flag is cleared only on success, but the loop breaks after CreateUser
                // either way.
                setCreateUserEnable(false);
            }

            return bRetValue;
        }

        private void SaveImage(Bitmap bmp)
        {
            if (bmp == null) return;

            try
            {
                // The snapshot sits beside the feature file as <userName>.bmp in the same folder.
                bmp.Save(Path.Combine(FaceApiConfig.FaceLibraryPath, userName + ".bmp"));
            }
            catch { }
        }

        private void setCreateUserEnable(bool bShot)
        {
            bCreateUserEnabled = bShot;
        }

        private void setWebcamNotAvailable(bool bNotAvailable)
        {
            isWebcamNotAvailable = bNotAvailable;
        }
    }
}
