/*
 * Tests FaceFeature's cache of user face files and FaceRecTask's enrol and recognise runs, where
 * the camera reads the PNG that Camera draws into the folder named by STUB_CAMERA_DIR. Each test
 * has its own temporary folder and a unique user name, so the .dat and .bmp files that enrolment
 * writes into the face library folder can be removed in Dispose. Run sets the camera folder,
 * starts a task and blocks until onTaskFinished fires, closing the task first when a time limit
 * runs out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using FaceRecognitionLibrary;
using Xunit;

// STUB_CAMERA_DIR names the stand-in camera's pictures for the whole process: one test at a time.
[Collection("Stand-in camera")]
public class FaceRecognitionLibraryTests : IDisposable
{
    private static readonly string FaceLibraryPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\\PELRAVEL\\GamingOSD\\faces";
    private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    /// <summary>
    /// A GUID in the user name keeps each test's enrolled files apart from any other's.
    /// </summary>
    private readonly string user = "user-" + Guid.NewGuid().ToString("N");

    public FaceRecognitionLibraryTests()
    {
        Directory.CreateDirectory(folder);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("STUB_CAMERA_DIR", null);
        foreach (string file in new[] { user + ".dat", user + ".bmp" })
            File.Delete(Path.Combine(FaceLibraryPath, file));
        Directory.Delete(folder, true);
    }

    /// <summary>A camera picture: a face drawn on a white background.</summary>
    private string Camera(string name, Action<Graphics> drawFace)
    {
        // Each picture gets its own subfolder, which becomes the camera folder, with frame.png as
        // its only file.
        string camera = Path.Combine(folder, name);
        Directory.CreateDirectory(camera);
        using (var bitmap = new Bitmap(160, 120))
        using (var g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.White);
            drawFace(g);
            bitmap.Save(Path.Combine(camera, "frame.png"));
        }
        return camera;
    }

    private static void Face(Graphics g)
    {
        // A skin-coloured oval with two dark eyes and a mouth bar, centred in the 160x120 frame.
        g.FillEllipse(Brushes.SandyBrown, 50, 20, 60, 80);
        g.FillEllipse(Brushes.Black, 62, 45, 10, 8);
        g.FillEllipse(Brushes.Black, 88, 45, 10, 8);
        g.FillRectangle(Brushes.DarkRed, 68, 78, 24, 6);
    }

    private static void OtherFace(Graphics g)
    {
        // Six 80x15 stripes alternating navy and gold, stacked from y 15 to 105, with no eyes or
        // mouth.
        for (int i = 0; i < 6; i++)
            g.FillRectangle(i % 2 == 0 ? Brushes.Navy : Brushes.Gold, 40, 15 + i * 15, 80, 15);
    }

    private static FaceRecTask Run(string camera, Action<FaceRecTask> prepare, int stopAfterMs = 0)
    {
        Environment.SetEnvironmentVariable("STUB_CAMERA_DIR", camera);
        var task = new FaceRecTask();
        // Subscribed before Start so a task that finishes at once still signals.
        var finished = new ManualResetEvent(false);
        task.onTaskFinished += () => finished.Set();
        prepare(task);
        task.Start();
        // With a limit, a task still running is closed, and Close must then raise onTaskFinished
        // within the 10 s wait below.
        if (stopAfterMs > 0 && !finished.WaitOne(stopAfterMs))
            task.Close();
        Assert.True(finished.WaitOne(10000));
        return task;
    }

    [Fact]
    public void FaceFeature_LoadsAddsRemovesAndSavesUsers()
    {
        string saved = Path.Combine(folder, "my.data.dat");
        File.WriteAllBytes(saved, new byte[] { 1, 2 });
        File.WriteAllBytes(Path.Combine(folder, "noextension"), new byte[] { 3 });
        var feature = new FaceFeature();
        // One saved file, one without an extension and one that doesn't exist.
        feature.SetUserFaceFiles(new List<string> { saved, Path.Combine(folder, "noextension"), Path.Combine(folder, "missing.dat") });

        feature.Init();
        // The key drops only the last extension: "my.data.dat" becomes "my.data".
        Assert.Equal(new[] { 1, 2 }, Array.ConvertAll(feature.getCacheDictionary()["my.data"], b => (int)b));
        Assert.True(feature.getCacheDictionary().ContainsKey("noextension"));

        // Adding an existing name replaces its bytes.
        feature.Add("my.data", new byte[] { 9 });
        feature.Remove("noextension");
        // A single entry left after removing "noextension" shows the missing file was never
        // loaded.
        Assert.Equal(1, feature.Count);
        Assert.Equal(9, feature.getCacheDictionary()["my.data"][0]);

        feature.Save(user, new byte[] { 7 });
        Assert.Equal(new byte[] { 7 }, File.ReadAllBytes(Path.Combine(FaceLibraryPath, user + ".dat")));
    }

    [Fact]
    public void FaceRecTask_WithoutCameraFrames_ReportsTheWebcamNotAvailable()
    {
        // A null folder removes the variable, so the camera has no frames.
        var task = Run(null, t => { });

        Assert.True(task.IsWebcamNotAvailable);
        Assert.False(task.Result);
    }

    [Fact]
    public void FaceRecTask_EnrolsAFaceThenRecognisesItButNoOtherFace()
    {
        string camera = Camera("face", Face);
        // Enrolment is requested before Start; on success it also writes the user's .bmp into the
        // face library.
        var enrol = Run(camera, t => t.SaveUserFeature(user));
        Assert.True(enrol.Result);
        Assert.Equal(user, enrol.SavedUserName);
        Assert.True(File.Exists(Path.Combine(FaceLibraryPath, user + ".bmp")));

        var userFiles = new List<string> { Path.Combine(FaceLibraryPath, user + ".dat") };
        var same = Run(camera, t => t.SetUserFaceFiles(userFiles));
        Assert.True(same.Result);
        Assert.Equal(user, same.MatchedUserName);

        // The stripes get one second in case recognition keeps trying, then the task is closed; no
        // match may result.
        var other = Run(Camera("other", OtherFace), t => t.SetUserFaceFiles(userFiles), stopAfterMs: 1000);
        Assert.False(other.Result);
        Assert.NotEqual(user, other.MatchedUserName);
    }

    [Fact]
    public void FaceRecTask_EnrolsNobodyFromAPictureOfTwoFaces()
    {
        // Two dark ovals side by side: enrolment must refuse them and leave SavedUserName empty.
        var task = Run(Camera("two", g => { g.FillEllipse(Brushes.Black, 10, 20, 40, 60); g.FillEllipse(Brushes.Black, 100, 20, 40, 60); }),
            t => t.SaveUserFeature(user));

        Assert.False(task.Result);
        Assert.Equal(string.Empty, task.SavedUserName);
    }
}
