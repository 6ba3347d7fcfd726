using System;
using System.IO;
using System.Linq;
using System.Threading;
using FaceRecognitionLibrary;

// Runs the face task on the pictures of a folder, served as camera frames:
//   FaceRecognition <folder> enrol <name>   saves the face of the pictures as <name>
//   FaceRecognition <folder>                recognises it among the saved faces
class Program
{
    static void Main(string[] args)
    {
        Environment.SetEnvironmentVariable("STUB_CAMERA_DIR", args[0]);
        string faces = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\\PELRAVEL\\GamingOSD\\faces";
        var task = new FaceRecTask();
        var finished = new ManualResetEvent(false);
        task.onTaskFinished += () => finished.Set();

        if (args.Length > 2 && args[1] == "enrol")
            task.SaveUserFeature(args[2]);
        else if (Directory.Exists(faces))
            task.SetUserFaceFiles(Directory.GetFiles(faces, "*.dat").ToList());

        task.Start();
        if (!finished.WaitOne(5000))
        {
            task.Close();
            finished.WaitOne();
        }

        if (task.IsWebcamNotAvailable)
            Console.WriteLine("No camera frames");
        else if (args.Length > 2)
            Console.WriteLine(task.Result ? $"Enrolled {task.SavedUserName}" : "No single face to enrol");
        else
            Console.WriteLine(task.Result ? $"Recognised {task.MatchedUserName}" : "Not recognised");
    }
}
