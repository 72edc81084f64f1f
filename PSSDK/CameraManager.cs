using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PSSDK
{
    /// <summary>
    /// Classe de gestion des caméra
    /// </summary>
    public sealed class CameraManager : IDisposable
    {
        /// <summary>
        /// Delegate du CameraListChanged event
        /// </summary>
        /// <param name="cameraInfo">Information de la camera</param>
        /// <param name="state">Etat du branchement</param>
        public delegate void CameraListChangedHandle(PSCameraInfo cameraInfo, PSCameraConnectionState state);

        /// <summary>
        /// Delegate CameraInitializationError event
        /// </summary>
        /// <param name="res">Code de resultat</param>
        /// <param name="camSystemId">Id dusb de la caméra</param>
        public delegate void CameraInitializationErrorHandle(PSResult res, String camSystemId);

        /// <summary>
        /// Notifications des changement de liste de camera
        /// </summary>
        public event CameraListChangedHandle CameraListChanged;

        /// <summary>
        /// Notifications des erreur d'initilisation des camera
        /// </summary>
        public event CameraInitializationErrorHandle CameraInitializationError;

        /// <summary>
        /// Save delegate so the are not garbaged
        /// </summary>
        ///
        private List<Delegate> savedDelegates = new List<Delegate>();

        /// <summary>
        /// SDKObject pour les evenements
        /// </summary>
        private List<SDKObject> sdkEvents = new List<SDKObject>();

        /// <summary>
        /// SDKObject du CameraManager
        /// </summary>
        private SDKObject cameraManager;

        /// <summary>
        /// Constructeur
        /// </summary>
        public CameraManager()
        {
            // Every native call below goes through Lib.Instance, so the first CameraManager
            // created in the process loads the native DLL and runs PSInitializeSDK before the
            // manager handle is requested.
            cameraManager = new SDKObject(PSHandleException.GuardHandle(Lib.Instance.PSGetCameraManager()));
            // Register CameraListChangeEvent
            {
                // The delegate is stored in savedDelegates because the native library keeps only a
                // function pointer; without a managed reference the garbage collector could
                // collect the delegate while the library still calls it.
                var handle = new PSCameraListChangedCallback(CameraListChangedCallback); savedDelegates.Add(handle);
                // The subscription handle is kept in sdkEvents so Dispose can end the
                // subscription; a zero handle throws PSHandleException and the constructor stops
                // there.
                sdkEvents.Add(new SDKObject(PSHandleException.GuardHandle(Lib.Instance.PSCameraListChangedSubscribe(cameraManager.Handle, handle, IntPtr.Zero))));
            }
            // Register CameraInitializationErrorEvent
            {
                // Kept alive in savedDelegates for the same reason as the list-changed callback.
                var handle = new PSCameraInitializationErrorCallback(CameraInitializationErrorCallback); savedDelegates.Add(handle);
                sdkEvents.Add(new SDKObject(PSHandleException.GuardHandle(Lib.Instance.PSCameraInitializationErrorSubscribe(cameraManager.Handle, handle, IntPtr.Zero))));
            }
        }

        /// <summary>
        /// Callback du CameraListChanged Event
        /// </summary>
        /// <param name="context">Context (inutile)</param>
        /// <param name="devInfo">Information de la camera concernée</param>
        /// <param name="connectionState">state du branchement</param>
        private void CameraListChangedCallback(IntPtr context, IntPtr devInfo, int connectionState)
        {
            // The structure is copied into managed memory before the native buffer is freed, so
            // handlers never see freed memory.
            PSCameraInfo cameraInfo = (PSCameraInfo)Marshal.PtrToStructure(devInfo, typeof(PSCameraInfo));
            // The callback owns devInfo and must release it with PSFree even when no handler is
            // attached.
            Lib.Instance.PSFree(devInfo);

            // Handlers run on whatever thread the native library uses to call back; with no
            // subscriber the event is simply dropped.
            if (this.CameraListChanged != null)
            {
                this.CameraListChanged(cameraInfo, (PSCameraConnectionState)connectionState);
            }
        }

        /// <summary>
        /// Callback du CameraInitializationError Event
        /// </summary>
        /// <param name="context">Context (inutile)</param>
        /// <param name="code">Code de resultat</param>
        /// <param name="camSystemId">Id usb de la camera</param>
        private void CameraInitializationErrorCallback(IntPtr context, int code, IntPtr camSystemId)
        {
            // The id arrives as a UTF-16 string and is copied before PSFree releases the native
            // buffer.
            String m = Marshal.PtrToStringUni(camSystemId);
            Lib.Instance.PSFree(camSystemId);

            if (this.CameraInitializationError != null)
            {
                // The raw int code is cast to PSResult unchecked, so a code missing from the enum
                // reaches handlers as a bare number.
                this.CameraInitializationError((PSResult)code, m);
            }
        }

        /// <summary>
        /// Recupérer la liste des camera PTP connecter sur le systéme
        /// </summary>
        public List<PSCameraInfo> CameraList
        {
            get
            {
                List<PSCameraInfo> camlist = new List<PSCameraInfo>();
                int length = 0;
                IntPtr data = IntPtr.Zero;
                // A failed query throws PSResultException rather than passing for an empty list.
                PSResultException.GuardPSResult(Lib.Instance.PSGetCameraList(cameraManager.Handle, ref data, ref length));

                IntPtr dataIter = data;
                PSCameraInfo cameraInfo = PSCameraInfo.Default;
                // The native buffer is read as length PSCameraInfo records laid out back to back;
                // for example, with 3 cameras the reads start at offsets 0, s and 2s, where s is
                // Marshal.SizeOf(PSCameraInfo).
                for (int i = 0; i < length; ++i)
                {
                    cameraInfo = (PSCameraInfo)Marshal.PtrToStructure(dataIter, typeof(PSCameraInfo));
                    dataIter += Marshal.SizeOf(typeof(PSCameraInfo));
                    camlist.Add(cameraInfo);
                }

                // Every record has already been copied out, so freeing the buffer here leaves the
                // returned list intact.
                Lib.Instance.PSFree(data);
                return camlist;
            }
        }

        /// <summary>
        /// Ouverture d'une session avec une camera
        /// </summary>
        /// <param name="cameraId">Id de la camera</param>
        /// <returns>Instance de Session pour la camera</returns>
        public Session OpenSession(int cameraId)
        {
            IntPtr session = IntPtr.Zero;
            // On a non-OK result this throws before any Session is built, so a failed open leaves
            // nothing to dispose.
            PSResultException.GuardPSResult(Lib.Instance.PSOpenSession(cameraManager.Handle, cameraId, ref session));
            // The Session takes ownership of the native session handle through SDKObject.
            return new Session(new SDKObject(session));
        }

        /// <summary>
        /// Implement Dispose
        /// </summary>
        public void Dispose()
        {
            // Subscriptions are released before the manager handle they were registered on.
            foreach (SDKObject evt in sdkEvents)
            {
                evt.Dispose();
            }
            // savedDelegates is never cleared, so the callbacks stay reachable for as long as this
            // object is.
            cameraManager.Dispose();
        }
    }
}
