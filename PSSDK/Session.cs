using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace PSSDK
{
    /// <summary>
    /// Session opened with a camera by CameraManager.OpenSession
    /// </summary>
    public sealed class Session
    {
        /// <summary>
        /// Delegate du NewPreviewFrame event
        /// </summary>
        public delegate void NewPreviewFrameHandle();

        /// <summary>
        /// Delegate du ShootCompleted event
        /// </summary>
        /// <param name="fileInfo">Fichier de la photo dans la camera</param>
        public delegate void ShootCompletedHandle(PSFileInfo fileInfo);

        /// <summary>
        /// Delegate du DownloadCompleted event
        /// </summary>
        /// <param name="fileId">Id du fichier</param>
        /// <param name="resPath">Chemin du fichier telecharge</param>
        public delegate void DownloadCompletedHandle(int fileId, String resPath);

        /// <summary>
        /// Delegate du CameraError event
        /// </summary>
        /// <param name="err">Code de l'erreur</param>
        public delegate void CameraErrorHandle(PSResult err);

        /// <summary>
        /// Delegate du PropertyListChanged event
        /// </summary>
        public delegate void PropertyListChangedHandle();

        /// <summary>
        /// Delegate du PropertyChanged event
        /// </summary>
        /// <param name="prop">Propriete changee</param>
        public delegate void PropertyChangedHandle(PSProp prop);

        /// <summary>
        /// A new preview frame can be read with GetPreviewFrame
        /// </summary>
        public event NewPreviewFrameHandle NewPreviewFrame;

        /// <summary>
        /// A shot is done and its file is in the camera
        /// </summary>
        public event ShootCompletedHandle ShootCompleted;

        /// <summary>
        /// A file was downloaded
        /// </summary>
        public event DownloadCompletedHandle DownloadCompleted;

        /// <summary>
        /// The camera failed (for example unplugged)
        /// </summary>
        public event CameraErrorHandle CameraError;

        /// <summary>
        /// The camera's property list changed
        /// </summary>
        public event PropertyListChangedHandle PropertyListChanged;

        /// <summary>
        /// A property value changed
        /// </summary>
        public event PropertyChangedHandle PropertyChanged;

        /// <summary>
        /// Save delegate so the are not garbaged
        /// </summary>
        private List<Delegate> savedDelegates = new List<Delegate>();

        /// <summary>
        /// SDKObject pour les evenements
        /// </summary>
        private List<SDKObject> sdkEvents = new List<SDKObject>();

        /// <summary>
        /// SDKObject de la session
        /// </summary>
        private SDKObject session;

        /// <summary>
        /// Properties of the camera
        /// </summary>
        public PropertyCollection Property
        {
            get;
            private set;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session_">Native session, owned from now on</param>
        internal Session(SDKObject session_)
        {
            session = session_;
            Property = new PropertyCollection(session);
            Subscribe(Lib.Instance.PSNewPreviewFrameSubscribe.Invoke, new PSNewPreviewFrameCallback(NewPreviewFrameCallback));
            Subscribe(Lib.Instance.PSShootCompletedSubscribe.Invoke, new PSShootCompletedCallback(ShootCompletedCallback));
            Subscribe(Lib.Instance.PSDownloadCompletedSubscribe.Invoke, new PSDownloadCompletedCallback(DownloadCompletedCallback));
            Subscribe(Lib.Instance.PSCameraErrorSubscribe.Invoke, new PSCameraErrorCallback(CameraErrorCallback));
            Subscribe(Lib.Instance.PSPropertyListChangedSubscribe.Invoke, new PSPropertyListChangedCallback(PropertyListChangedCallback));
            Subscribe(Lib.Instance.PSPropertyChangedSubscribe.Invoke, new PSPropertyChangedCallback(PropertyChangedCallback));
        }

        /// <summary>
        /// Subscribes a callback, kept alive in savedDelegates, its subscription kept in sdkEvents
        /// </summary>
        /// <typeparam name="TCallback">Callback delegate type</typeparam>
        /// <param name="subscribe">Native subscribe function</param>
        /// <param name="callback">Callback</param>
        /// <exception cref="PSHandleException">Thrown if the subscription fails</exception>
        private void Subscribe<TCallback>(Func<IntPtr, TCallback, IntPtr, IntPtr> subscribe, TCallback callback) where TCallback : Delegate
        {
            savedDelegates.Add(callback);
            sdkEvents.Add(new SDKObject(PSHandleException.GuardHandle(subscribe(session.Handle, callback, IntPtr.Zero))));
        }

        /// <summary>
        /// Callback du NewPreviewFrame Event
        /// </summary>
        /// <param name="context">Context (inutile)</param>
        private void NewPreviewFrameCallback(IntPtr context)
        {
            if (this.NewPreviewFrame != null)
            {
                this.NewPreviewFrame();
            }
        }

        /// <summary>
        /// Callback du ShootCompleted Event
        /// </summary>
        /// <param name="context">Context (inutile)</param>
        /// <param name="fileInfo">PSFileInfo, copied then freed</param>
        private void ShootCompletedCallback(IntPtr context, IntPtr fileInfo)
        {
            PSFileInfo info = (PSFileInfo)Marshal.PtrToStructure(fileInfo, typeof(PSFileInfo));
            Lib.Instance.PSFree(fileInfo);

            if (this.ShootCompleted != null)
            {
                this.ShootCompleted(info);
            }
        }

        /// <summary>
        /// Callback du DownloadCompleted Event
        /// </summary>
        /// <param name="context">Context (inutile)</param>
        /// <param name="fileId">Id du fichier</param>
        /// <param name="resPath">Path, copied then freed</param>
        private void DownloadCompletedCallback(IntPtr context, int fileId, IntPtr resPath)
        {
            String path = Marshal.PtrToStringAnsi(resPath);
            Lib.Instance.PSFree(resPath);

            if (this.DownloadCompleted != null)
            {
                this.DownloadCompleted(fileId, path);
            }
        }

        /// <summary>
        /// Callback du CameraError Event
        /// </summary>
        /// <param name="context">Context (inutile)</param>
        /// <param name="code">Code de resultat</param>
        private void CameraErrorCallback(IntPtr context, int code)
        {
            if (this.CameraError != null)
            {
                this.CameraError((PSResult)code);
            }
        }

        /// <summary>
        /// Callback du PropertyListChanged Event
        /// </summary>
        /// <param name="context">Context (inutile)</param>
        private void PropertyListChangedCallback(IntPtr context)
        {
            if (this.PropertyListChanged != null)
            {
                this.PropertyListChanged();
            }
        }

        /// <summary>
        /// Callback du PropertyChanged Event
        /// </summary>
        /// <param name="context">Context (inutile)</param>
        /// <param name="prop">PSProp</param>
        private void PropertyChangedCallback(IntPtr context, int prop)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged((PSProp)prop);
            }
        }

        /// <summary>
        /// Shoots a picture; ShootCompleted follows
        /// </summary>
        public void Shoot()
        {
            PSResultException.GuardPSResult(Lib.Instance.PSShoot(session.Handle));
        }

        /// <summary>
        /// Downloads a file; DownloadCompleted follows
        /// </summary>
        /// <param name="fileId">Id du fichier</param>
        /// <param name="path">Destination path</param>
        /// <param name="remove">True to remove the file from the camera</param>
        public void DownloadFileTo(int fileId, String path, bool remove)
        {
            PSResultException.GuardPSResult(Lib.Instance.PSDownloadFileTo(session.Handle, fileId, path, remove));
        }

        /// <summary>
        /// Deletes a file in the camera
        /// </summary>
        /// <param name="fileId">Id du fichier</param>
        public void DeleteFile(int fileId)
        {
            PSResultException.GuardPSResult(Lib.Instance.PSDeleteFile(session.Handle, fileId));
        }

        /// <summary>
        /// Current preview frame
        /// </summary>
        /// <returns>The frame as an image</returns>
        public Image GetPreviewFrame()
        {
            IntPtr data = IntPtr.Zero;
            int length = 0;
            PSResultException.GuardPSResult(Lib.Instance.PSGetPreviewFrame(session.Handle, ref data, ref length));
            byte[] bytes = new byte[length];
            using (SDKObject frame = new SDKObject(data))
            {
                Marshal.Copy(frame.Handle, bytes, 0, length);
            }
            // The stream stays open for the life of the image, as Image.FromStream requires.
            return Image.FromStream(new MemoryStream(bytes));
        }

        /// <summary>
        /// Live preview on or off
        /// </summary>
        public PSPreviewState PreviewState
        {
            get
            {
                int state = 0;
                PSResultException.GuardPSResult(Lib.Instance.PSGetPreviewState(session.Handle, ref state));
                return (PSPreviewState)state;
            }
            set
            {
                PSResultException.GuardPSResult(Lib.Instance.PSSetPreviewState(session.Handle, (int)value));
            }
        }

        /// <summary>
        /// Restores the camera's default settings
        /// </summary>
        public void ResetCamera()
        {
            PSResultException.GuardPSResult(Lib.Instance.PSResetCamera(session.Handle));
        }

        /// <summary>
        /// Ends the subscriptions, then the session
        /// </summary>
        public void Close()
        {
            foreach (SDKObject evt in sdkEvents)
            {
                evt.Dispose();
            }
            session.Dispose();
        }
    }
}
