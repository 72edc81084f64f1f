/*
 * Exercises the PSSDK classes directly: CameraManager lists and opens cameras, Session shoots,
 * downloads, previews and raises events, and the property objects set values, zoom and focus. Each
 * test gets its manager from NewManager, which goes through WithStub, so the PSSDK_STUB_*
 * variables are set only while the CameraManager constructor runs. OpenFirst keeps the manager and
 * a session on the first listed camera in fields, and Dispose closes the session before disposing
 * the manager. Events are awaited with WaitUntil, which pumps window messages until a condition
 * holds or 15 seconds pass; MainFormTests reuses WithStub and WaitUntil.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PSSDK;
using Xunit;

// The stand-in's settings are process-wide environment variables, and MainForm writes to the
// current folder: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoShoot.Tests
{
    /// <summary>
    /// PSSDK on the stand-in of the native SDK
    /// </summary>
    public class SessionTests : IDisposable
    {
        /// <summary>
        /// Set by each test so Dispose can release them; either may still be null.
        /// </summary>
        CameraManager manager;
        Session session;

        /// <summary>
        /// What make returns, made with the given PSSDK_STUB_* settings.
        /// </summary>
        internal static T WithStub<T>(Func<T> make, int plugMs = 0, int badCameras = 0, int unplugAfter = -1)
        {
            // Values go in as decimal strings, set before make runs so whatever it constructs can
            // read them.
            Environment.SetEnvironmentVariable("PSSDK_STUB_PLUG_MS", plugMs.ToString());
            Environment.SetEnvironmentVariable("PSSDK_STUB_BAD_CAMERAS", badCameras.ToString());
            Environment.SetEnvironmentVariable("PSSDK_STUB_UNPLUG_AFTER", unplugAfter.ToString());
            try
            {
                return make();
            }
            finally
            {
                // Cleared in finally, even if make throws, so later constructions start without
                // these settings.
                Environment.SetEnvironmentVariable("PSSDK_STUB_PLUG_MS", null);
                Environment.SetEnvironmentVariable("PSSDK_STUB_BAD_CAMERAS", null);
                Environment.SetEnvironmentVariable("PSSDK_STUB_UNPLUG_AFTER", null);
            }
        }

        static CameraManager NewManager(int plugMs = 0, int badCameras = 0, int unplugAfter = -1)
        {
            return WithStub(() => new CameraManager(), plugMs, badCameras, unplugAfter);
        }

        /// <summary>
        /// Waits for the stand-in's events, pumping the window's messages meanwhile.
        /// </summary>
        internal static void WaitUntil(Func<bool> condition)
        {
            // The deadline is 15 seconds of wall-clock time; once it passes, the final Assert.True
            // fails the test.
            DateTime end = DateTime.Now.AddSeconds(15);
            while (!condition() && DateTime.Now < end)
            {
                // DoEvents dispatches queued window messages so that events delivered through the
                // message loop can run and change the condition.
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Assert.True(condition());
        }

        Session OpenFirst(CameraManager m)
        {
            manager = m;
            // Takes CameraList[0], so the manager must already list a camera; with plugMs 0 the
            // tests find one right after construction.
            session = manager.OpenSession(manager.CameraList[0].id);
            return session;
        }

        public void Dispose()
        {
            // The session is closed before the manager that opened it is disposed.
            if (session != null)
                session.Close();
            if (manager != null)
                manager.Dispose();
        }

        [Fact]
        public void ListsTheCameraOpensASessionAndRefusesAnUnknownId()
        {
            manager = NewManager();
            PSCameraInfo camera = Assert.Single(manager.CameraList);
            Assert.StartsWith("Stub Camera", camera.name);
            Assert.NotEmpty(camera.serialNumber);

            session = manager.OpenSession(camera.id);
            Assert.NotEmpty(session.Property.AvailableProperty);
            // An id 1000 past the listed one is unknown and is refused with PS_INVALID_PARAMETER.
            PSResultException e = Assert.Throws<PSResultException>(() => manager.OpenSession(camera.id + 1000));
            Assert.Equal(PSResult.PS_INVALID_PARAMETER, e.Result);
        }

        [Fact]
        public void ReportsAPluggedCameraAndOneThatFailsToInitialise()
        {
            manager = NewManager(plugMs: 200, badCameras: 1);
            int connected = 0;
            string failedId = null;
            PSResult failure = PSResult.PS_OK;
            // The list starts empty because the plug is delayed by 200 ms; the handlers record the
            // connected id and the failing camera's result and id.
            manager.CameraListChanged += (info, state) => { if (state == PSCameraConnectionState.PS_CONNECTED) connected = info.id; };
            manager.CameraInitializationError += (res, id) => { failure = res; failedId = id; };
            Assert.Empty(manager.CameraList);

            WaitUntil(() => connected != 0 && failedId != null);
            Assert.Equal(connected, Assert.Single(manager.CameraList).id);
            Assert.Equal(PSResult.PS_CAMERA_INIT_FAILED, failure);
            // The failing camera is identified by a string starting with USB, while the connected
            // one has a numeric id in the list.
            Assert.StartsWith("USB", failedId);
        }

        [Fact]
        public void DownloadsAShotOfTheChosenSizeAndRemovesIt()
        {
            OpenFirst(NewManager());
            Property imageSize = session.Property.AvailableProperty.Single(p => p.Prop == PSProp.PS_ImageSize);
            // Picks the narrowest size so the downloaded bitmap's dimensions can be compared with
            // it.
            var small = imageSize.AvailableValues.Cast<ProperyValue_ImageSize>().OrderBy(v => v.Width).First();
            imageSize.Value = small;

            string target = Path.Combine(Path.GetTempPath(), "pssdk-test-" + Guid.NewGuid() + ".bmp");
            string downloaded = null;
            int downloadedId = 0;
            // Starting the download from the ShootCompleted handler chains the shot and the
            // download, and DownloadCompleted reports the file id and the path written.
            session.ShootCompleted += file => session.DownloadFileTo(file.id, target, true);
            session.DownloadCompleted += (id, path) => { downloadedId = id; downloaded = path; };
            session.Shoot();

            WaitUntil(() => downloaded != null);
            Assert.Equal(target, downloaded);
            using (Image image = Image.FromFile(target))
                Assert.Equal(new Size(small.Width, small.Height), image.Size);
            File.Delete(target);
            // Deleting the downloaded id afterwards fails with PS_INVALID_PARAMETER, so the file
            // is no longer on the camera.
            Assert.Equal(PSResult.PS_INVALID_PARAMETER, Assert.Throws<PSResultException>(() => session.DeleteFile(downloadedId)).Result);
        }

        [Fact]
        public void SendsPreviewFramesOnlyWhilePreviewIsOn()
        {
            OpenFirst(NewManager());
            int frames = 0;
            session.NewPreviewFrame += () => frames++;
            session.PreviewState = PSPreviewState.PS_PREVIEW_ON;

            // Two frames show the frames keep arriving; once preview is off, GetPreviewFrame
            // throws.
            WaitUntil(() => frames >= 2);
            using (Image frame = session.GetPreviewFrame())
                Assert.True(frame.Width > 0);
            session.PreviewState = PSPreviewState.PS_PREVIEW_OFF;
            Assert.Equal(PSPreviewState.PS_PREVIEW_OFF, session.PreviewState);
            Assert.Throws<PSResultException>(() => session.GetPreviewFrame());
        }

        [Fact]
        public void SetsPropertyValuesAndRefusesReadOnlyAndUnavailableOnes()
        {
            OpenFirst(NewManager());
            var changes = new System.Collections.Generic.List<PSProp>();
            session.PropertyChanged += prop => changes.Add(prop);
            Property imageSize = session.Property.AvailableProperty.Single(p => p.Prop == PSProp.PS_ImageSize);
            Assert.All(imageSize.AvailableValues, v => Assert.True(((ProperyValue_ImageSize)v).Width > 0));

            // Any value other than the current one is chosen so that setting it is a real change.
            ProperyValue other = imageSize.AvailableValues.First(v => !v.Equals(imageSize.Value));
            imageSize.Value = other;
            // The same value is set twice but only one PropertyChanged is expected; the 200 ms
            // sleep gives a second event time to arrive before Assert.Single.
            imageSize.Value = other;
            Assert.Equal(other, imageSize.Value);
            WaitUntil(() => changes.Count > 0);
            Thread.Sleep(200);
            Assert.Equal(PSProp.PS_ImageSize, Assert.Single(changes));

            Property readOnly = session.Property.AvailableProperty.Single(p => !p.isRW);
            // Writing a read-only property back to its own value is still refused with
            // PS_READ_ONLY, and the raw value 99 is refused as unavailable.
            Assert.Equal(PSResult.PS_READ_ONLY, Assert.Throws<PSResultException>(() => readOnly.Value = readOnly.Value).Result);
            Assert.Equal(PSResult.PS_INVALID_PARAMETER, Assert.Throws<PSResultException>(() => imageSize.PSValue = 99).Result);
        }

        [Fact]
        public void SetsZoomAndFocusWithinTheirRange()
        {
            OpenFirst(NewManager());
            PropertyCollection p = session.Property;
            p.Zoom = p.MaxZoom;
            p.Focus = 10;
            Assert.Equal(p.MaxZoom, p.Zoom);
            Assert.Equal(10, p.Focus);
            // One step past MaxZoom throws and leaves the zoom at MaxZoom.
            Assert.Throws<PSResultException>(() => p.Zoom = p.MaxZoom + 1);
            Assert.Equal(p.MaxZoom, p.Zoom);
        }

        [Fact]
        public void RaisesCameraErrorWhenTheCameraIsUnplugged()
        {
            // With unplugAfter 0 the first shot ends in a disconnect: the session raises
            // PS_CAMERA_DISCONNECTED, the manager reports PS_DISCONNECTED and drops the camera,
            // and further shots throw.
            OpenFirst(NewManager(unplugAfter: 0));
            PSResult error = PSResult.PS_OK;
            PSCameraConnectionState state = PSCameraConnectionState.PS_CONNECTED;
            session.CameraError += err => error = err;
            manager.CameraListChanged += (info, s) => state = s;
            session.Shoot();

            WaitUntil(() => state == PSCameraConnectionState.PS_DISCONNECTED);
            Assert.Equal(PSResult.PS_CAMERA_DISCONNECTED, error);
            Assert.Empty(manager.CameraList);
            Assert.Throws<PSResultException>(() => session.Shoot());
        }
    }
}
