/*
 * Keeps an in-memory map from user name to face feature bytes. It is filled from disk by Init,
 * using the list given to SetUserFaceFiles, and changed by Add and Remove. Save writes one user's
 * bytes to the face library folder but does not touch the map, so callers update both.
 * getCacheDictionary hands out the live dictionary itself, so anyone iterating it must guard
 * against concurrent Add and Remove.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FaceRecognitionLibrary
{
    public class FaceFeature
    {
        private Dictionary<string, byte[]> _cache = new Dictionary<string, byte[]>();
        private List<string> _userFacefiles = null;

        public int Count
        {
            get
            {
                if (_cache == null) return 0;
                return _cache.Count; 
            }
        }

        public void SetUserFaceFiles(List<string> userFacefiles)
        {
            _userFacefiles = userFacefiles;
        }

        public void Init()
        {
            // Init without a prior SetUserFaceFiles leaves the cache empty.
            if (_userFacefiles == null) return;
            foreach (var filepath in _userFacefiles)
            {
                if (File.Exists(filepath))
                {
                    try
                    {
                        // The key is the file name without extension, so "C:\x\alice.dat" becomes
                        // "alice". A second file with the same base name makes Add throw, and that
                        // file is skipped, so the first one wins.
                        _cache.Add(Path.GetFileNameWithoutExtension(filepath), File.ReadAllBytes(filepath));
                    }
                    catch { }
                }
            }
        }

        public Dictionary<string, byte[]> getCacheDictionary()
        {
            return _cache;
        }

        public void Add(string userName, byte[] featureData)
        {
            // Remove-then-add makes Add an overwrite: enrolling an existing name replaces its old
            // feature instead of throwing.
            if (_cache.ContainsKey(userName))
                _cache.Remove(userName);
            _cache.Add(userName, featureData);
        }

        public void Remove(string userName)
        {
            if (_cache.ContainsKey(userName))
                _cache.Remove(userName);
        }
          
        public void Save(string userName, byte[] featureData)
        {
            try
            {
                if (!Directory.Exists(FaceApiConfig.FaceLibraryPath))
                    Directory.CreateDirectory(FaceApiConfig.FaceLibraryPath);
                // The file is named <userName>.dat, matching the key that Init derives when such
                // files are loaded back.
                File.WriteAllBytes(Path.Combine(FaceApiConfig.FaceLibraryPath, userName + ".dat"), featureData);
            }
            catch { }             
        }
    }
}
