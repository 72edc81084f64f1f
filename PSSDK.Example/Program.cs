using System;
using System.IO;
using System.Threading;
using PSSDK;

namespace PSSDK.Example
{
    /// <summary>
    /// Lists the cameras, prints the first one's properties, sets its zoom and focus, then shoots
    /// and downloads one frame to the current folder
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Entry point
        /// </summary>
        static void Main()
        {
            CameraManager cameraManager = new CameraManager();
            foreach (PSCameraInfo info in cameraManager.CameraList)
            {
                Console.WriteLine("Camera {0}: {1} (serial {2})", info.id, info.name, info.serialNumber);
            }
            if (cameraManager.CameraList.Count == 0)
            {
                Console.WriteLine("No camera");
                return;
            }

            Session session = cameraManager.OpenSession(cameraManager.CameraList[0].id);
            foreach (Property property in session.Property.AvailableProperty)
            {
                Console.WriteLine("{0} = {1}{2}", property.Name, property.Value, property.isRW ? "" : " (read-only)");
            }

            session.Property.Zoom = session.Property.MaxZoom / 2;
            session.Property.Focus = 20;
            Console.WriteLine("Zoom {0} of {1}, focus {2}", session.Property.Zoom, session.Property.MaxZoom, session.Property.Focus);

            // The shot and the download end in events from the SDK's own thread.
            ManualResetEvent downloaded = new ManualResetEvent(false);
            session.ShootCompleted += delegate (PSFileInfo file)
            {
                session.DownloadFileTo(file.id, Path.Combine(Directory.GetCurrentDirectory(), file.name), true);
            };
            session.DownloadCompleted += delegate (int fileId, String path)
            {
                Console.WriteLine("Downloaded: {0}", path);
                downloaded.Set();
            };
            session.Shoot();
            downloaded.WaitOne(10000);

            session.Close();
            cameraManager.Dispose();
        }
    }
}
