/*
 * Drives one camera through the PSSDK to take a timed series of photos. The constructor creates
 * the CameraManager, subscribes to its events and opens a session on the first listed camera. SDK
 * event handlers log and then hop onto the window's thread with Invoke before touching controls or
 * the session. A run cycles: Shoot, then ShootCompleted either downloads the file (continuing in
 * DownloadCompleted) or deletes or keeps it, then ScheduleNextFrame starts the timer whose tick
 * shoots again. A non-null session is the connected state that most methods test, and the property
 * combo boxes mirror the session's properties and write back selections.
 */
using System;
using System.IO;
using System.Windows.Forms;

using PSSDK;

namespace AutoShoot
{
  public partial class MainForm : Form
  {
    const string logFileName = "log.txt";
    // SDK threads and the window's thread both log, and only one may have the file open at a time.
    readonly object logLock = new object();

    CameraManager cameraManager = null;
    /// <summary>
    /// The open camera session, or null when no camera is connected.
    /// </summary>
    Session session = null;
    /// <summary>
    /// Counts completed shots for the log only; it is not reset between runs.
    /// </summary>
    int frameCounter = 0;
    /// <summary>
    /// MakeNextFrame shoots only while this is set, so clearing it ends a series at the next tick
    /// even if a shot is still being downloaded.
    /// </summary>
    bool isRun = false;

    void cameraManager_CameraInitializationError(PSResult res, string camSystemId)
    {
      AddMsg("Camera init error: {0} {1}", res, camSystemId);
    }

    static string FormatCameraInfo(PSCameraInfo cameraInfo)
    {
      return string.Format("    Id: {0}\r\n    Name: {1}\r\n    PSM Version: {2}\r\n    System Id: {3}\r\n    Serial Number: {4}",
        cameraInfo.id, cameraInfo.name, cameraInfo.psmVersion, cameraInfo.systemId, cameraInfo.serialNumber);
    }

    /// <summary>
    /// Called for any connection state change; CameraConnect does nothing if a session is already
    /// open or no camera is listed, so repeated events open at most one session.
    /// </summary>
    void cameraManager_CameraListChanged(PSCameraInfo cameraInfo, PSCameraConnectionState state)
    {
      AddMsg("CameraListChanged event: {0}\r\n{1}", state, FormatCameraInfo(cameraInfo));
      this.Invoke((MethodInvoker)delegate
      {
        CameraConnect();
      });
    }

    void RealizeButtons()
    {
      bool isConnected = session != null;

      btnStartStop.Enabled = isConnected;
      udDelay.Enabled = isConnected;
      lblDelay.Enabled = isConnected;
      lblFrameCount.Enabled = isConnected;
      udFrameCount.Enabled = isConnected;
      cbUnlimited.Enabled = isConnected;
      cbDownload.Enabled = isConnected;
      cbRemove.Enabled = isConnected;
      cbPreview.Enabled = isConnected;
      btnResetCamera.Enabled = isConnected;
      cbPropName.Enabled = isConnected;
      cbPropVal.Enabled = isConnected;
      lblPropName.Enabled = isConnected;
      lblPropVal.Enabled = isConnected;

      btnStartStop.Text = isRun ? "Stop" : "Start";
      // Overrides the earlier assignment so that Unlimited disables the frame count even while
      // connected.
      udFrameCount.Enabled = (isConnected && !cbUnlimited.Checked);
    }

    void InitLog()
    {
      // The log starts empty on each launch.
      File.Delete(logFileName);
    }

    void AddMsg(string format, params object[] args)
    {
      lock (logLock)
      using (StreamWriter w = File.AppendText(logFileName))
      {
        w.Write("{0} | ", DateTime.Now.ToString("hh:mm:ss.fff"));
        // The message goes through composite formatting, so literal braces in format must be
        // doubled.
        w.WriteLine(format, args);
      }
    }

    public MainForm()
    {
      InitializeComponent();
      InitLog();
      AddMsg("start");

      try
      {
        cameraManager = new CameraManager();
        cameraManager.CameraListChanged += new CameraManager.CameraListChangedHandle(cameraManager_CameraListChanged);
        cameraManager.CameraInitializationError += new CameraManager.CameraInitializationErrorHandle(cameraManager_CameraInitializationError);

        // Sets the interval from udDelay's initial 4 seconds, giving 4000 ms.
        UpdateTimer();
        RealizeButtons();

        // Connects to a camera already present at startup; cameras attached later arrive through
        // CameraListChanged.
        CameraConnect();
      }
      catch (PSResultException e)
      {
        if (e.Result == PSResult.PS_ALREADY_RUNNING)
        {
          string msg = "PS SDK Already Running";
          MessageBox.Show(msg);
          AddMsg(msg);
        }
        else
          AddMsg("init PSResultException: {0}", e.Result);

        // The form closes as soon as it is first shown, so Application.Run returns and the program
        // ends.
        this.Shown += new EventHandler(delegate
        {
          Close();
        });
      }
      catch (Exception e)
      {
        AddMsg("init exception: {0}", e);

        this.Shown += new EventHandler(delegate
        {
          Close();
        });
      }
    }

    void CameraConnect()
    {
      if (session != null)
        return;

      if (cameraManager.CameraList.Count == 0)
        return;

      // Only the first listed camera is used.
      PSCameraInfo cam = cameraManager.CameraList[0];
      AddMsg("Open camera: \r\n{0}", FormatCameraInfo(cam));

      session = cameraManager.OpenSession(cam.id);
      session.NewPreviewFrame += new Session.NewPreviewFrameHandle(session_NewPreviewFrame);
      session.ShootCompleted += new Session.ShootCompletedHandle(session_ShootCompleted);
      session.DownloadCompleted += new Session.DownloadCompletedHandle(session_DownloadCompleted);
      session.CameraError += new Session.CameraErrorHandle(session_CameraError);
      session.PropertyListChanged += new Session.PropertyListChangedHandle(session_PropertyListChanged);
      session.PropertyChanged += new Session.PropertyChangedHandle(session_PropertyChanged);

      RealizePreview();
      RealizeButtons();

      RealizePropertyNameList();
      // Setting the index raises cbPropName_SelectedIndexChanged, which fills the value list for
      // that property.
      cbPropName.SelectedIndex = 0;
      RealizePropertyValueList();
    }

    void session_CameraError(PSResult err)
    {
      AddMsg("CameraError event: {0}", err);
      this.Invoke((MethodInvoker)delegate
      {
        CameraDisconnect();
      });
    }

    void CameraDisconnect()
    {
      if (session == null)
        return;

      cbPropVal.Items.Clear();
      cbPropName.Items.Clear();

      // A new delegate for the same method and target compares equal, so each -= removes the
      // handler added in CameraConnect.
      session.NewPreviewFrame -= new Session.NewPreviewFrameHandle(session_NewPreviewFrame);
      session.ShootCompleted -= new Session.ShootCompletedHandle(session_ShootCompleted);
      session.DownloadCompleted -= new Session.DownloadCompletedHandle(session_DownloadCompleted);
      session.CameraError -= new Session.CameraErrorHandle(session_CameraError);
      session.PropertyListChanged -= new Session.PropertyListChangedHandle(session_PropertyListChanged);
      session.PropertyChanged -= new Session.PropertyChangedHandle(session_PropertyChanged);
      session.Close();
      session = null;
      // A run ends with its session, so no pending tick shoots on the closed one.
      tmrShoot.Stop();
      isRun = false;
      // Clears the last preview frame of the closed camera.
      pbPreview.Image = null;
      RealizeButtons();
    }

    void btnStartStop_Click(object sender, EventArgs e)
    {
      if (isRun)
      {
        tmrShoot.Stop();
        isRun = false;
      }
      else
      {
        UpdateTimer();
        isRun = true;
        // The first frame is shot at once; only later frames wait for the timer.
        MakeNextFrame();
      }

      RealizeButtons();
    }

    void MakeNextFrame()
    {
      if (!isRun)
        return;

      // The result comes back through session_ShootCompleted, which carries the run on.
      session.Shoot();
    }

    void tmrShoot_Tick(object sender, EventArgs e)
    {
      // One tick takes one frame. The timer is restarted only from ScheduleNextFrame, once the
      // previous photo is downloaded or kept on the camera, so a pause never starts before the
      // previous photo is handled.
      tmrShoot.Stop();
      MakeNextFrame();
    }

    void session_DownloadCompleted(int fileId, string resPath)
    {
      this.Invoke((MethodInvoker)delegate
      {
        AddMsg("Downloading completed: {0}", resPath);
        ScheduleNextFrame();
      });
    }

    /// <summary>
    /// Counts down on udFrameCount itself: with 3, the first shot leaves 2, the second leaves 1,
    /// and the third ends the run, so a value of N gives N shots; the control's minimum of 1 keeps
    /// it from going lower, and it stays at 1 afterwards.
    /// </summary>
    void ScheduleNextFrame()
    {
      // Picks up delay changes made during a run.
      UpdateTimer();

      if (cbUnlimited.Checked)
        tmrShoot.Start();
      else if (udFrameCount.Value > 1)
      {
        udFrameCount.Value--;
        tmrShoot.Start();
      }
      else
      {
        isRun = false;
        RealizeButtons();
      }
    }

    void session_ShootCompleted(PSFileInfo fileInfo)
    {
      this.Invoke((MethodInvoker)delegate
      {
        AddMsg("Shooting completed: {0} ({1})", fileInfo.name, ++frameCounter);

        // With download on, the remove flag goes with the download and the run goes on from
        // session_DownloadCompleted. Files go to the current directory under the camera's file name.
        if (cbDownload.Checked)
          session.DownloadFileTo(fileInfo.id, Path.Combine(Directory.GetCurrentDirectory(), fileInfo.name), cbRemove.Checked);
        else
        {
          // Without a download the file is either deleted or left on the camera.
          if (cbRemove.Checked)
            session.DeleteFile(fileInfo.id);
          ScheduleNextFrame();
        }
      });
    }

    void session_NewPreviewFrame()
    {
      this.Invoke((MethodInvoker)delegate
      {
        try
        {
          // The session may have been closed by the time this delegate runs on the window's
          // thread.
          if (session != null)
            pbPreview.Image = session.GetPreviewFrame();
        }
        catch (PSException)
        {
        }
      });
    }

    void udDelay_ValueChanged(object sender, EventArgs e)
    {
      UpdateTimer();
    }

    void UpdateTimer()
    {
      // The delay is in seconds, so 4 becomes 4000 ms and the maximum 999 becomes 999000; 0
      // becomes 1 ms because a Windows Forms timer rejects an interval of 0.
      int interval = (int)udDelay.Value * 1000;
      if (interval == 0)
        interval = 1;
      tmrShoot.Interval = interval;
    }

    void cbUnlimited_CheckedChanged(object sender, EventArgs e)
    {
      RealizeButtons();
    }

    void cbPreview_CheckedChanged(object sender, EventArgs e)
    {
      RealizePreview();
    }

    void RealizePreview()
    {
      if (session == null)
        return;

      session.PreviewState = cbPreview.Checked ? PSPreviewState.PS_PREVIEW_ON : PSPreviewState.PS_PREVIEW_OFF;
      // Clears the box so a stale frame does not remain after preview is turned off.
      if (!cbPreview.Checked)
        pbPreview.Image = null;
    }

    void btnResetCamera_Click(object sender, EventArgs e)
    {
      if (session == null)
        return;
      session.ResetCamera();
    }

    void RealizePropertyNameList()
    {
      if (session == null)
        return;

      cbPropName.Items.Clear();
      // The items are Property objects, shown by their ToString.
      foreach (Property o in session.Property.AvailableProperty)
        cbPropName.Items.Add(o);
    }

    void RealizePropertyValueList()
    {
      if (session == null)
        return;

      cbPropVal.Items.Clear();

      // Null when no property is selected, in which case the value list stays empty.
      Property curProp = cbPropName.SelectedItem as Property;
      if (curProp == null)
        return;
      foreach (ProperyValue o in curProp.AvailableValues)
        cbPropVal.Items.Add(o);
      cbPropVal.SelectedItem = curProp.Value;

      RealizePropertyValueList_Enabled();
    }

    void RealizePropertyValueList_Enabled()
    {
      if (session == null)
        return;

      Property curProp = cbPropName.SelectedItem as Property;
      if (curProp != null)
        cbPropVal.Enabled = curProp.isRW;
    }

    void session_PropertyChanged(PSProp prop)
    {
      this.Invoke((MethodInvoker)delegate
      {
        Property curProp = cbPropName.SelectedItem as Property;
        // Refreshes only when the changed property is the one currently shown.
        if (curProp != null && curProp.Prop == prop)
          RealizePropertyValueList();
      });
    }

    void session_PropertyListChanged()
    {
      this.Invoke((MethodInvoker)delegate
      {
        // Remembers the selected property so it can be selected again in the rebuilt list.
        object curProp = cbPropName.SelectedItem;
        if (curProp == null)
          return;

        RealizePropertyNameList();
        cbPropName.SelectedItem = curProp;
        // If the previously selected property is no longer available, the first one is shown.
        if (cbPropName.SelectedItem == null)
          cbPropName.SelectedIndex = 0;
        RealizePropertyValueList();
      });
    }

    void cbPropName_SelectedIndexChanged(object sender, EventArgs e)
    {
      RealizePropertyValueList();
    }

    void cbPropVal_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (session == null)
        return;

      Property curProp = cbPropName.SelectedItem as Property;
      // Read-only properties and a missing selection are never written.
      if (curProp == null || !curProp.isRW)
        return;

      ProperyValue newPropVal = cbPropVal.SelectedItem as ProperyValue;
      // Assigning the selected value sends it to the camera's property.
      curProp.Value = newPropVal;
    }
  }
}
