/*
 * Wraps the face SDK behind four operations: drawing boxes on faces, verifying a frame against
 * enrolled users, creating a feature from a single-face image, and saving or deleting enrolled
 * features. Initialize must run first, after SetFaceFeature, to build the tracking, detection and
 * recognition engines and load the feature cache. Locating and extracting go through the processor
 * built from the tracker and recognizer. Enrolment uses the separate detector. LockCacheObj
 * serializes cache edits against MatchAll's iteration of the same dictionary.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Stepon.FaceRecognization.Common;
using Stepon.FaceRecognization.Detection;
using Stepon.FaceRecognization.Recognization;
using Stepon.FaceRecognization;
using Stepon.FaceRecognization.Tracking;

namespace FaceRecognitionLibrary
{
    public class FaceRecFacade
    {
        private FaceFeature _faceFeature = null;
        private FaceDetection _detection = null;
        private Stepon.FaceRecognization.FaceProcessor _processor = null;
        private Stepon.FaceRecognization.Recognization.FaceRecognize _recognize = null;
        private FaceTracking _tracking = null;
        
        private object LockCacheObj = new object();

        /// <summary>
        /// Precondition: SetFaceFeature must have been called, because _faceFeature.Init() runs
        /// outside the try and would throw on null. Returns false if any engine fails to build, and
        /// the cache is then not loaded.
        /// </summary>
        public bool Initialize()
        {
            try
            {
                _tracking = LocatorFactory.GetTrackingLocator(
                            FaceApiConfig.AppId,
                            FaceApiConfig.FtKey,
                            41943040,
                            OrientPriority.OP_ALL_OUT,
                            16,
                            10) as FaceTracking;

            _detection = LocatorFactory.GetDetectionLocator(
                            FaceApiConfig.AppId,
                            FaceApiConfig.FdKey,
                            41943040,
                            OrientPriority.OP_ALL_OUT,
                            16,
                            10) as FaceDetection;

            _recognize = new Stepon.FaceRecognization.Recognization.FaceRecognize(
                                FaceApiConfig.AppId,
                                FaceApiConfig.FrKey,
                                41943040);

            // The processor pairs tracking with recognition and is used by MarkFaceLocation,
            // Verify and MatchAll. CreateFaceFeature uses _detection directly instead.
            _processor = new Stepon.FaceRecognization.FaceProcessor(_tracking, _recognize);

            }
            catch (Exception)
            {
                return false;
            }
            _faceFeature.Init();
            return true;
        }

        public void SetFaceFeature(FaceFeature faceCache)
        {
            _faceFeature = faceCache;
        }

        public void Dispose()
        {
            if (_tracking != null) _tracking.Dispose();
            if (_detection != null) _detection.Dispose();
            if (_recognize != null) _recognize.Dispose();
        }

        /// <summary>
        /// Draws 4-pixel red rectangles onto the caller's bitmap in place. It returns true whenever
        /// the processor gives back a feature array, even an empty one. Drawing errors are
        /// swallowed, but the features are still disposed afterwards.
        /// </summary>
        public bool MarkFaceLocation(Bitmap bitmap)
        {
            var features = _processor.LocateExtract(bitmap);

            if (features != null)
            {
                try
                {
                    using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                    using (var pen = new System.Drawing.Pen(System.Drawing.Color.Red, 4))
                    {
                        foreach (var f in features)
                        {
                            graphics.DrawRectangle(pen, f.FaceLoaction);
                        }
                    }
                }
                catch { }
                foreach (var f in features)
                {
                    f.Dispose();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// matchUserName is reset to the no-match marker first, so it is defined on every return
        /// path. Features are disposed once MatchAll has used them. The first recognized face in
        /// array order decides the result.
        /// </summary>
        public bool Verify(Bitmap bitmap, out string matchUserName)
        {
            matchUserName = FaceApiConfig.NOT_RECOGNIZED_STRING;
            var features = _processor.LocateExtract(bitmap);
            if (features != null)
            {
                var matchResult = MatchAll(features);
                foreach (Feature feature in features)
                    feature.Dispose();
                foreach (string userStr in matchResult)
                {
                    if (userStr != FaceApiConfig.NOT_RECOGNIZED_STRING)
                    {
                        matchUserName = userStr;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Succeeds only when detection returns OK and finds exactly one face. With zero or two or
        /// more faces, featureData stays null and the result is false.
        /// </summary>
        public bool CreateFaceFeature(Bitmap bitmap, string userName, out byte[] featureData)
        {
            LocateResult locateResult = new LocateResult();
            featureData = null;
            ErrorCode ec = _detection.Detect(bitmap, ref locateResult);
            bool bRetValue = false;

            try
            {
                // Early returns inside the try still run the finally, so locateResult is disposed
                // on every path.
                if (ec != ErrorCode.OK)
                    return false;

                if (locateResult.HasFace)
                {
                    if (locateResult.FaceCount > 1) return false;

                    using (var ft = _recognize.ExtractFeature(
                        locateResult.OffInput,
                        locateResult.Faces[0],
                        locateResult.FacesOrient[0]))
                    {
                        featureData = ft.FeatureData;
                        bRetValue = true;
                    }
                }
            }
            catch { }
            finally
            {
                locateResult.Dispose();
            }

            return bRetValue;
        }

        /// <summary>
        /// Add and Save are done under the lock so MatchAll never iterates the dictionary while it
        /// is being modified.
        /// </summary>
        public void SaveFeature(string userName, byte[] featureData)
        {
            lock (LockCacheObj)
            {
                _faceFeature.Add(userName, featureData);  
                _faceFeature.Save(userName, featureData); 
            }
        }

        public void DeleteFeature(string userName)
        {
            lock (LockCacheObj)
            {
                _faceFeature.Remove(userName);
            }
        }

        /// <summary>
        /// Returns one name per input feature. Each name is the enrolled user with the highest
        /// similarity above 0.5, or the no-match marker. Example: if a face scores 0.4 for alice,
        /// 0.7 for bob and 0.6 for carol, it becomes bob. If every score is at or below 0.5, it
        /// stays unrecognized.
        /// </summary>
        private string[] MatchAll(Feature[] features)
        {
            string[] result = Enumerable.Repeat(FaceApiConfig.NOT_RECOGNIZED_STRING, features.Length).ToArray();
            // An empty or missing cache skips matching entirely, so every face is reported as
            // unrecognized.
            if (_faceFeature == null || _faceFeature.Count == 0) return result;

            var dic = _faceFeature.getCacheDictionary();
            // Starts all zeros, so the first score above 0.5 always becomes the running best for
            // that face.
            float[] similarities = new float[features.Length];

            lock (LockCacheObj)
            {
                foreach (var pair in dic)
                {
                    for (int k = 0; k < features.Length; k++)
                    {
                        float similarity = _processor.Match(features[k].FeatureData, pair.Value, false, true);
                        if (similarity > 0.5 && similarity > similarities[k])
                        {
                            similarities[k] = similarity;
                            result[k] = pair.Key;
                        }
                    }
                }
            }

            return result;
        }
    }
}
