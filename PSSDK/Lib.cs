using System;

namespace PSSDK
{
    /// <summary>
    /// Process-wide wrapper over the native DLL; every native entry point is resolved once here and
    /// shared by all callers.
    /// </summary>
    sealed class Lib : IDisposable
    {
        //Code r?f?rence sur les singleton thread-safe tir?: http://msdn.microsoft.com/en-us/library/ff650316.aspx
        //Les commentaires ne sont pas dans la m?me langue que le code

        /// <summary>
        /// Seul et unique instance de l'objet Lib
        /// (? NE PAS APPELER DIRECTEMENT)
        /// </summary>
        private static volatile Lib instance;

        /// <summary>
        /// Lock object used only while the single instance is being created.
        /// </summary>
        private static object syncRoot = new Object();

        /// <summary>
        /// Charge de DLL
        /// </summary>
        private UnmanagedLibrary dll;

        /// <summary>
        /// R?cup?rer l'instance de la librairie Lib
        /// </summary>
        public static Lib Instance
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the volatile field makes sure other threads see a fully built Lib.
            get
            {
                // Premier test (verification que l'objet existe)
                if (instance == null)
                {
                    // Mettre un lock pour que personne aille les files bordler
                    // pdt que l'on check la variable
                    lock(Lib.syncRoot)
                    {
                        // Deuxieme test
                        // Ce test ne devrait renvoyer vrai que lors du premier lancement
                        // le temps de verifier que l'objet n'a pas ?t? cr??, ce que le premier test
                        // avait rat?: En r?sum?, le premier test permet de sauter le lock s'il
                        // n'y a pas besoin de cr?er l'objet mais le lock ? l'int?rieur est la
                        // pour attraper le cas o? plusieurs thread passent le premier test en m?me temps
                        if (instance == null)
                            instance = new Lib();
                    }
                }
                // Once created, the instance is never replaced or reset, even after Dispose.
                return instance;
            }
        }

        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        private Lib()
        {
            // The DLL picked must match the bitness of the process, since a 64-bit process cannot
            // load a 32-bit native library; IntPtr.Size is 8 only in a 64-bit process.
            Boolean is64 = IntPtr.Size == 8;
            this.dll = new UnmanagedLibrary(is64 ? "pssdk_64.dll" : "pssdk_32.dll");
            // Each export is bound by its exact name; a missing export fails while the singleton
            // is being built, before the SDK is initialized.
            this.PSInitializeSDK = dll.GetUnmanagedFunction<PSInitializeSDK_type>("PSInitializeSDK");
            this.PSTerminateSDK = dll.GetUnmanagedFunction<PSTerminateSDK_type>("PSTerminateSDK");
            this.PSGetCameraManager = dll.GetUnmanagedFunction<PSGetCameraManager_Type>("PSGetCameraManager");

            this.PSCameraListChangedSubscribe = dll.GetUnmanagedFunction<PSCameraListChangedSubscribe_Type>("PSCameraListChangedSubscribe");
            this.PSFree = dll.GetUnmanagedFunction<PSFree_Type>("PSFree");
            this.PSCameraInitializationErrorSubscribe = dll.GetUnmanagedFunction<PSCameraInitializationErrorSubscribe_Type>("PSCameraInitializationErrorSubscribe");
            this.PSGetCameraList = dll.GetUnmanagedFunction<PSGetCameraList_Type>("PSGetCameraList");
            this.PSOpenSession = dll.GetUnmanagedFunction<PSOpenSession_Type>("PSOpenSession");
            this.PSGetCameraInfo = dll.GetUnmanagedFunction<PSGetCameraInfo_Type>("PSGetCameraInfo");
            this.PSGetCameraConnectionState = dll.GetUnmanagedFunction<PSGetCameraConnectionState_Type>("PSGetCameraConnectionState");
            this.PSSetPreviewState = dll.GetUnmanagedFunction<PSSetPreviewState_Type>("PSSetPreviewState");
            this.PSGetPreviewState = dll.GetUnmanagedFunction<PSGetPreviewState_Type>("PSGetPreviewState");
            this.PSNewPreviewFrameSubscribe = dll.GetUnmanagedFunction<PSNewPreviewFrameSubscribe_Type>("PSNewPreviewFrameSubscribe");
            this.PSGetPreviewFrame = dll.GetUnmanagedFunction<PSGetPreviewFrame_Type>("PSGetPreviewFrame");
            this.PSUpdateAEAF = dll.GetUnmanagedFunction<PSUpdateAEAF_Type>("PSUpdateAEAF");
            this.PSShoot = dll.GetUnmanagedFunction<PSShoot_Type>("PSShoot");
            this.PSShootCompletedSubscribe = dll.GetUnmanagedFunction<PSShootCompletedSubscribe_Type>("PSShootCompletedSubscribe");
            this.PSGetFileList = dll.GetUnmanagedFunction<PSGetFileList_Type>("PSGetFileList");
            this.PSDownloadFile = dll.GetUnmanagedFunction<PSDownloadFile_Type>("PSDownloadFile");
            this.PSDownloadFileTo = dll.GetUnmanagedFunction<PSDownloadFileTo_Type>("PSDownloadFileTo");
            this.PSDownloadCompletedSubscribe = dll.GetUnmanagedFunction<PSDownloadCompletedSubscribe_Type>("PSDownloadCompletedSubscribe");
            this.PSDeleteFile = dll.GetUnmanagedFunction<PSDeleteFile_Type>("PSDeleteFile");
            this.PSGetPropertyList = dll.GetUnmanagedFunction<PSGetPropertyList_Type>("PSGetPropertyList");
            this.PSGetPropertyName = dll.GetUnmanagedFunction<PSGetPropertyName_Type>("PSGetPropertyName");
            this.PSGetPropertyData = dll.GetUnmanagedFunction<PSGetPropertyData_Type>("PSGetPropertyData");
            this.PSSetPropertyData = dll.GetUnmanagedFunction<PSSetPropertyData_Type>("PSSetPropertyData");
            this.PSGetPropertyDesc = dll.GetUnmanagedFunction<PSGetPropertyDesc_Type>("PSGetPropertyDesc");
            this.PSGetPropertyValName = dll.GetUnmanagedFunction<PSGetPropertyValName_Type>("PSGetPropertyValName");
            this.PSPropertyListChangedSubscribe = dll.GetUnmanagedFunction<PSPropertyListChangedSubscribe_Type>("PSPropertyListChangedSubscribe");
            this.PSPropertyChangedSubscribe = dll.GetUnmanagedFunction<PSPropertyChangedSubscribe_Type>("PSPropertyChangedSubscribe");
            this.PSGetMaximumZoom = dll.GetUnmanagedFunction<PSGetMaximumZoom_Type>("PSGetMaximumZoom");
            this.PSGetZoom = dll.GetUnmanagedFunction<PSGetZoom_Type>("PSGetZoom");
            this.PSSetZoom = dll.GetUnmanagedFunction<PSSetZoom_Type>("PSSetZoom");
            this.PSZoomChangedSubscribe = dll.GetUnmanagedFunction<PSZoomChangedSubscribe_Type>("PSZoomChangedSubscribe");
            this.PSZoomCompletedSubscribe = dll.GetUnmanagedFunction<PSZoomCompletedSubscribe_Type>("PSZoomCompletedSubscribe");
            this.PSFocusChangedSubscribe = dll.GetUnmanagedFunction<PSFocusChangedSubscribe_Type>("PSFocusChangedSubscribe");
            this.PSGetFocus = dll.GetUnmanagedFunction<PSGetFocus_Type>("PSGetFocus");
            this.PSSetFocus = dll.GetUnmanagedFunction<PSSetFocus_Type>("PSSetFocus");
            this.PSCameraErrorSubscribe = dll.GetUnmanagedFunction<PSCameraErrorSubscribe_Type>("PSCameraErrorSubscribe");

            this.PSResetCamera = dll.GetUnmanagedFunction<PSResetCamera_Type>("PSResetCamera");
            this.PSFocusShift = dll.GetUnmanagedFunction<PSFocusShift_Type>("PSFocusShift");
            this.PSIsVideoSupported = dll.GetUnmanagedFunction<PSIsVideoSupported_Type>("PSIsVideoSupported");
            this.PSStartVideo = dll.GetUnmanagedFunction<PSStartVideo_Type>("PSStartVideo");
            this.PSStopVideo = dll.GetUnmanagedFunction<PSStopVideo_Type>("PSStopVideo");
            this.PSPowerDown = dll.GetUnmanagedFunction<PSPowerDown_Type>("PSPowerDown");

            // The SDK is initialized only after every function has been bound; a non-OK result
            // throws, instance stays null, and the next access tries the whole load again.
            PSResultException.GuardPSResult(this.PSInitializeSDK());
        }

        /// <summary>
        /// Destructeur de la classe
        /// </summary>
        ~Lib()
        {
            // The finalizer still terminates the SDK if Dispose was never called; a Lib whose
            // constructor failed before binding PSTerminateSDK has nothing to terminate.
            this.PSTerminateSDK?.Invoke();
        }

        /// <summary>
        /// Implémente Dispose
        /// </summary>
        /// <remarks>
        /// Doit fermer la librairie
        /// </remarks>
        public void Dispose()
        {
            // SuppressFinalize stops the finalizer from calling PSTerminateSDK a second time after
            // an explicit Dispose, which has already freed the library.
            this.PSTerminateSDK();
            this.dll.Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// PSInitializeSDK
        /// </summary>
        private PSInitializeSDK_type PSInitializeSDK;

        /// <summary>
        /// PSTerminateSDK
        /// </summary>
        private PSTerminateSDK_type PSTerminateSDK;

        /// <summary>
        /// PSGetCameraManager
        /// </summary>
        public PSGetCameraManager_Type PSGetCameraManager;

        /// <summary>
        /// PSCameraListChangedSubscribe
        /// </summary>
        public PSCameraListChangedSubscribe_Type PSCameraListChangedSubscribe;

        /// <summary>
        /// PSFree
        /// </summary>
        public PSFree_Type PSFree;

        /// <summary>
        /// PSCameraInitializationErrorSubscribe
        /// </summary>
        public PSCameraInitializationErrorSubscribe_Type PSCameraInitializationErrorSubscribe;

        /// <summary>
        /// PSGetCameraList
        /// </summary>
        public PSGetCameraList_Type PSGetCameraList;

        /// <summary>
        /// PSOpenSession
        /// </summary>
        public PSOpenSession_Type PSOpenSession;

        /// <summary>
        /// PSGetCameraInfo
        /// </summary>
        public PSGetCameraInfo_Type PSGetCameraInfo;

        /// <summary>
        /// PSGetCameraConnectionState
        /// </summary>
        public PSGetCameraConnectionState_Type PSGetCameraConnectionState;

        /// <summary>
        /// PSSetPreviewState
        /// </summary>
        public PSSetPreviewState_Type PSSetPreviewState;

        /// <summary>
        /// PSGetPreviewState
        /// </summary>
        public PSGetPreviewState_Type PSGetPreviewState;

        /// <summary>
        /// PSNewPreviewFrameSubscribe
        /// </summary>
        public PSNewPreviewFrameSubscribe_Type PSNewPreviewFrameSubscribe;

        /// <summary>
        /// PSGetPreviewFrame
        /// </summary>
        public PSGetPreviewFrame_Type PSGetPreviewFrame;

        /// <summary>
        /// PSUpdateAEAF
        /// </summary>
        public PSUpdateAEAF_Type PSUpdateAEAF;

        /// <summary>
        /// PSShoot
        /// </summary>
        public PSShoot_Type PSShoot;

        /// <summary>
        /// PSShootCompletedSubscribe
        /// </summary>
        public PSShootCompletedSubscribe_Type PSShootCompletedSubscribe;

        /// <summary>
        /// PSGetFileList
        /// </summary>
        public PSGetFileList_Type PSGetFileList;

        /// <summary>
        /// PSDownloadFile
        /// </summary>
        public PSDownloadFile_Type PSDownloadFile;

        /// <summary>
        /// PSDownloadFileTo
        /// </summary>
        public PSDownloadFileTo_Type PSDownloadFileTo;

        /// <summary>
        /// PSDownloadCompletedSubscribe
        /// </summary>
        public PSDownloadCompletedSubscribe_Type PSDownloadCompletedSubscribe;

        /// <summary>
        /// PSDeleteFile
        /// </summary>
        public PSDeleteFile_Type PSDeleteFile;

        /// <summary>
        /// PSGetPropertyList
        /// </summary>
        public PSGetPropertyList_Type PSGetPropertyList;

        /// <summary>
        /// PSGetPropertyName
        /// </summary>
        public PSGetPropertyName_Type PSGetPropertyName;

        /// <summary>
        /// PSGetPropertyData
        /// </summary>
        public PSGetPropertyData_Type PSGetPropertyData;

        /// <summary>
        /// PSSetPropertyData
        /// </summary>
        public PSSetPropertyData_Type PSSetPropertyData;

        /// <summary>
        /// PSGetPropertyDesc
        /// </summary>
        public PSGetPropertyDesc_Type PSGetPropertyDesc;

        /// <summary>
        /// PSGetPropertyValName
        /// </summary>
        public PSGetPropertyValName_Type PSGetPropertyValName;

        /// <summary>
        /// PSPropertyListChangedSubscribe
        /// </summary>
        public PSPropertyListChangedSubscribe_Type PSPropertyListChangedSubscribe;

        /// <summary>
        /// PSPropertyChangedSubscribe
        /// </summary>
        public PSPropertyChangedSubscribe_Type PSPropertyChangedSubscribe;

        /// <summary>
        /// PSGetMaximumZoom
        /// </summary>
        public PSGetMaximumZoom_Type PSGetMaximumZoom;

        /// <summary>
        /// PSGetZoom
        /// </summary>
        public PSGetZoom_Type PSGetZoom;

        /// <summary>
        /// PSSetZoom
        /// </summary>
        public PSSetZoom_Type PSSetZoom;

        /// <summary>
        /// PSZoomChangedSubscribe
        /// </summary>
        public PSZoomChangedSubscribe_Type PSZoomChangedSubscribe;

        /// <summary>
        /// PSZoomCompletedSubscribe
        /// </summary>
        public PSZoomCompletedSubscribe_Type PSZoomCompletedSubscribe;

        /// <summary>
        /// PSFocusChangedSubscribe
        /// </summary>
        public PSFocusChangedSubscribe_Type PSFocusChangedSubscribe;

        /// <summary>
        /// PSGetFocus
        /// </summary>
        public PSGetFocus_Type PSGetFocus;

        /// <summary>
        /// PSSetFocus
        /// </summary>
        public PSSetFocus_Type PSSetFocus;

        /// <summary>
        /// PSCameraErrorSubscribe
        /// </summary>
        public PSCameraErrorSubscribe_Type PSCameraErrorSubscribe;

        /// <summary>
        /// PSResetCamera
        /// </summary>
        public PSResetCamera_Type PSResetCamera;

        /// <summary>
        /// PSFocusShift
        /// </summary>
        public PSFocusShift_Type PSFocusShift;

        /// <summary>
        /// PSIsVideoSupported
        /// </summary>
        public PSIsVideoSupported_Type PSIsVideoSupported;

        /// <summary>
        /// PSStartVideo
        /// </summary>
        public PSStartVideo_Type PSStartVideo;

        /// <summary>
        /// PSStopVideo
        /// </summary>
        public PSStopVideo_Type PSStopVideo;

        /// <summary>
        /// PSPowerDown
        /// </summary>
        public PSPowerDown_Type PSPowerDown;
    }
}
