/*
 * Drives a real MainForm through its controls in a fresh temporary working folder, then checks the
 * button states, combo box contents, saved BMP files and log.txt. The constructor creates that
 * folder and makes it current. Open builds the form through SessionTests.WithStub with the chosen
 * PSSDK_STUB_* settings, and Dispose turns the preview off, closes the form, restores the previous
 * current directory and deletes the folder. Get finds controls by name among the form's direct
 * children. Tests wait on the form's asynchronous work with SessionTests.WaitUntil, which pumps
 * window messages meanwhile.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AutoShoot.Tests
{
    /// <summary>
    /// The real MainForm on the stand-in, in a temp folder of its own, under Xvfb
    /// </summary>
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the GUID gives every test its own folder.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "autoshoot-test-" + Guid.NewGuid());
        /// <summary>
        /// Captured before the switch so Dispose can restore it before the folder is deleted, and
        /// later tests do not run in a removed directory.
        /// </summary>
        readonly string oldFolder = Directory.GetCurrentDirectory();
        MainForm form;

        public MainFormTests()
        {
            Directory.CreateDirectory(folder);
            // MainForm writes log.txt and downloaded images to the current directory, so making
            // the folder current sends them where Log and the BMP counts look.
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            // form stays null in tests that never call Open, such as the separate-process and
            // second-domain ones, so only the folder cleanup runs for them.
            if (form != null)
            {
                Get<CheckBox>("cbPreview").Checked = false;
                form.Close();
            }
            Directory.SetCurrentDirectory(oldFolder);
            // Recursive delete removes the log and any BMP files the test produced.
            Directory.Delete(folder, true);
        }

        void Open(int plugMs = 0, int badCameras = 0, int unplugAfter = -1)
        {
            // The defaults 0, 0 and -1 match WithStub's own defaults, and the settings exist only
            // while the MainForm constructor runs.
            form = SessionTests.WithStub(() => new MainForm(), plugMs, badCameras, unplugAfter);
            form.Show();
        }

        T Get<T>(string name) where T : Control
        {
            // Searches only direct children (false), and Single throws if the name is missing or
            // repeated, so nested controls cannot be reached this way.
            return (T)form.Controls.Find(name, false).Single();
        }

        string Log
        {
            // Read from disk on every access, so each assertion sees whatever the form has logged
            // so far.
            get { return File.ReadAllText(Path.Combine(folder, "log.txt")); }
        }

        void Run(int frames)
        {
            // Zero delay keeps the run short; the button reads Stop right after the click and the
            // wait ends when the form sets it back to Start at the end of the run.
            Get<NumericUpDown>("udDelay").Value = 0;
            Get<NumericUpDown>("udFrameCount").Value = frames;
            Get<Button>("btnStartStop").PerformClick();
            Assert.Equal("Stop", Get<Button>("btnStartStop").Text);
            SessionTests.WaitUntil(() => Get<Button>("btnStartStop").Text == "Start");
        }

        void Select(string comboBox, string item)
        {
            ComboBox box = Get<ComboBox>(comboBox);
            // Matches items by the start of their text, and Single needs exactly one match, so the
            // prefix must be unique in the list.
            box.SelectedItem = box.Items.Cast<object>().Single(o => o.ToString().StartsWith(item));
        }

        [Fact]
        public void StartsOnTheFirstCamera()
        {
            // A leftover log is written first, so the assertion below shows the form starts a new
            // log instead of appending to the old one.
            File.WriteAllText(Path.Combine(folder, "log.txt"), "old run\n");
            Open();
            Assert.DoesNotContain("old run", Log);
            Assert.Contains("| start", Log);
            Assert.Contains("Open camera:", Log);
            Assert.True(Get<Button>("btnStartStop").Enabled);
            Assert.Equal("Start", Get<Button>("btnStartStop").Text);
            Assert.Equal("Shooting mode", Get<ComboBox>("cbPropName").Text);
            Assert.Equal("Auto", Get<ComboBox>("cbPropVal").Text);
        }

        [Fact]
        public void OpensACameraPluggedInLater()
        {
            // With a 300 ms plug delay the form opens with no camera, so Start is disabled until
            // the connection event arrives and is logged.
            Open(plugMs: 300);
            Assert.False(Get<Button>("btnStartStop").Enabled);
            SessionTests.WaitUntil(() => Get<Button>("btnStartStop").Enabled);
            Assert.Contains("CameraListChanged event: PS_CONNECTED", Log);
        }

        [Fact]
        public void LogsACameraThatFailsToInitialise()
        {
            Open(badCameras: 1);
            // The init failure is reported through an event after construction, hence the wait
            // rather than an immediate check.
            SessionTests.WaitUntil(() => Log.Contains("Camera init error: PS_CAMERA_INIT_FAILED"));
        }

        [Fact]
        public void ClosesWhenTheNativeLibraryIsMissing()
        {
            // Runs AutoShoot.exe as its own mono process with LD_LIBRARY_PATH set to the empty
            // test folder; the test expects exit code 0 and the DllNotFoundException in the
            // folder's log.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AutoShoot.exe") + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardError = true;
            start.WorkingDirectory = folder;
            start.EnvironmentVariables["LD_LIBRARY_PATH"] = folder;
            using (Process autoShoot = Process.Start(start))
            {
                Assert.True(autoShoot.WaitForExit(30000));
                // Standard error is read only after exit, and serves as the failure message if the
                // exit code is not 0.
                Assert.True(autoShoot.ExitCode == 0, autoShoot.StandardError.ReadToEnd());
            }
            Assert.Contains("init exception: System.DllNotFoundException", Log);
        }

        [Fact]
        public void ClosesWhenTheSDKIsAlreadyRunning()
        {
            new PSSDK.CameraManager().Dispose();
            // The second AppDomain shares this domain's setup and runs its own MainForm, which the
            // test expects to log PS SDK Already Running and close itself.
            AppDomain secondInstance = AppDomain.CreateDomain("second instance", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                secondInstance.DoCallBack(RunSecondInstance);
            }
            finally
            {
                // Unloading in finally releases the domain even when the callback throws.
                AppDomain.Unload(secondInstance);
            }
            Assert.Contains("PS SDK Already Running", Log);
        }

        /// <summary>
        /// Passed to DoCallBack and run inside the second domain, so it is static and uses no
        /// instance state.
        /// </summary>
        static void RunSecondInstance()
        {
            // Closes the message box, which MainForm's constructor shows and waits on.
            var timer = new System.Windows.Forms.Timer { Interval = 500 };
            // Copies the list with ToList before closing, because closing a form changes
            // Application.OpenForms while it is being enumerated.
            timer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => !(f is MainForm)).ToList())
                    box.Close();
            };
            timer.Start();
            MainForm second = new MainForm();
            // Stopped once the constructor has returned, so the timer closes nothing the form
            // shows later.
            timer.Stop();
            second.Show();
            // The form is expected to dispose itself; if it stays open, WaitUntil's 15-second
            // limit fails the test.
            SessionTests.WaitUntil(() => second.IsDisposed);
        }

        [Fact]
        public void ShootsTheFrameCountThenStopsOrGoesOnUntilStopWhenUnlimited()
        {
            Open();
            Run(2);
            Assert.Equal(2, Directory.GetFiles(folder, "*.BMP").Length);
            // After a two-frame run the frame count control reads 1.
            Assert.Equal(1, Get<NumericUpDown>("udFrameCount").Value);

            // Unlimited disables the count control, and shooting continues until at least five
            // files exist and the second click stops it.
            Get<CheckBox>("cbUnlimited").Checked = true;
            Assert.False(Get<NumericUpDown>("udFrameCount").Enabled);
            Get<Button>("btnStartStop").PerformClick();
            SessionTests.WaitUntil(() => Directory.GetFiles(folder, "*.BMP").Length >= 5);
            Get<Button>("btnStartStop").PerformClick();
            Assert.Equal("Start", Get<Button>("btnStartStop").Text);
        }

        [Fact]
        public void GoesOnWithoutDownloading()
        {
            Open();
            Get<CheckBox>("cbDownload").Checked = false;
            Run(2);
            // With download off, each of the two shots still logs Shooting completed once, but no
            // BMP reaches the folder.
            Assert.Equal(2, Log.Split('\n').Count(l => l.Contains("Shooting completed")));
            Assert.Empty(Directory.GetFiles(folder, "*.BMP"));
        }

        [Fact]
        public void ShowsThePreviewWhileChecked()
        {
            Open();
            PictureBox preview = Get<PictureBox>("pbPreview");
            Get<CheckBox>("cbPreview").Checked = true;
            SessionTests.WaitUntil(() => preview.Image != null);
            Get<CheckBox>("cbPreview").Checked = false;
            // No wait is needed here: the image is already null right after unchecking.
            Assert.Null(preview.Image);
        }

        [Fact]
        public void ResetCameraRestoresTheDefaults()
        {
            Open();
            Select("cbPropName", "Image size");
            Select("cbPropVal", "Small");
            Get<Button>("btnResetCamera").PerformClick();
            // After the reset, the image size value changes from Small back to one starting with
            // Large.
            SessionTests.WaitUntil(() => Get<ComboBox>("cbPropVal").Text.StartsWith("Large"));
        }

        [Fact]
        public void PicksPropertiesAndValues()
        {
            Open();
            Select("cbPropName", "Battery level");
            // A read-only property such as Battery level leaves the value box disabled while still
            // showing its value.
            Assert.False(Get<ComboBox>("cbPropVal").Enabled);
            Assert.Equal("Full", Get<ComboBox>("cbPropVal").Text);

            Select("cbPropName", "Shooting mode");
            Assert.True(Get<ComboBox>("cbPropVal").Enabled);
            // Auto mode lists three properties; after switching to Manual the list grows to five
            // once the change comes back, and both selections are kept.
            Assert.Equal(3, Get<ComboBox>("cbPropName").Items.Count);
            Select("cbPropVal", "Manual");
            SessionTests.WaitUntil(() => Get<ComboBox>("cbPropName").Items.Count == 5);
            Assert.Equal("Shooting mode", Get<ComboBox>("cbPropName").Text);
            Assert.Equal("Manual", Get<ComboBox>("cbPropVal").Text);
        }

        [Fact]
        public void DisconnectsOnACameraError()
        {
            // With unplugAfter 1 the run ends in PS_CAMERA_DISCONNECTED; the form then disables
            // Start, empties the property list and shows Start again.
            Open(unplugAfter: 1);
            Get<NumericUpDown>("udDelay").Value = 0;
            Get<Button>("btnStartStop").PerformClick();
            SessionTests.WaitUntil(() => !Get<Button>("btnStartStop").Enabled);
            Assert.Contains("CameraError event: PS_CAMERA_DISCONNECTED", Log);
            Assert.Empty(Get<ComboBox>("cbPropName").Items);
            Assert.Equal("Start", Get<Button>("btnStartStop").Text);
        }
    }
}
