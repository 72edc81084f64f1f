using System;
using System.Runtime.InteropServices;

namespace PSSDK
{
    // Native exports bound by Lib

    /// <summary>
    /// Initializes the SDK; PS_ALREADY_RUNNING while another process holds it
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSInitializeSDK_type();

    /// <summary>
    /// Terminates the SDK
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSTerminateSDK_type();

    /// <summary>
    /// Creates the camera manager; zero on failure
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate IntPtr PSGetCameraManager_Type();

    /// <summary>
    /// Subscribes to camera list changes; zero on failure
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate IntPtr PSCameraListChangedSubscribe_Type(IntPtr owner, PSCameraListChangedCallback callback, IntPtr context);

    /// <summary>
    /// Frees a buffer or object handed out by the SDK
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSFree_Type(IntPtr handle);

    /// <summary>
    /// Subscribes to camera initialization errors; zero on failure
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate IntPtr PSCameraInitializationErrorSubscribe_Type(IntPtr owner, PSCameraInitializationErrorCallback callback, IntPtr context);

    /// <summary>
    /// Gets the buffer of PSCameraInfo of the connected cameras
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSGetCameraList_Type(IntPtr cameraManager, ref IntPtr data, ref int length);

    /// <summary>
    /// Opens a session with a camera
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSOpenSession_Type(IntPtr cameraManager, int cameraId, ref IntPtr session);

    /// <summary>
    /// Gets a buffer holding the PSCameraInfo of a camera
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSGetCameraInfo_Type(IntPtr cameraManager, int cameraId, ref IntPtr info);

    /// <summary>
    /// Gets the PSCameraConnectionState of a camera
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSGetCameraConnectionState_Type(IntPtr cameraManager, int cameraId, ref int state);

    /// <summary>
    /// Sets the PSPreviewState
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSSetPreviewState_Type(IntPtr session, int state);

    /// <summary>
    /// Gets the PSPreviewState
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSGetPreviewState_Type(IntPtr session, ref int state);

    /// <summary>
    /// Subscribes to new preview frames; zero on failure
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate IntPtr PSNewPreviewFrameSubscribe_Type(IntPtr owner, PSNewPreviewFrameCallback callback, IntPtr context);

    /// <summary>
    /// Gets a buffer holding the image file of the current preview frame
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSGetPreviewFrame_Type(IntPtr session, ref IntPtr data, ref int length);

    /// <summary>
    /// Updates auto exposure and auto focus
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSUpdateAEAF_Type(IntPtr session);

    /// <summary>
    /// Shoots a picture; ShootCompleted follows
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSShoot_Type(IntPtr session);

    /// <summary>
    /// Subscribes to completed shots; zero on failure
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate IntPtr PSShootCompletedSubscribe_Type(IntPtr owner, PSShootCompletedCallback callback, IntPtr context);

    /// <summary>
    /// Gets the buffer of PSFileInfo of the files in the camera
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSGetFileList_Type(IntPtr session, ref IntPtr data, ref int length);

    /// <summary>
    /// Gets a buffer holding the contents of a file
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSDownloadFile_Type(IntPtr session, int fileId, ref IntPtr data, ref int length);

    /// <summary>
    /// Writes a file to a path, then removes it from the camera if asked; DownloadCompleted follows
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSDownloadFileTo_Type(IntPtr session, int fileId, [MarshalAs(UnmanagedType.LPStr)] String path, bool remove);

    /// <summary>
    /// Subscribes to completed downloads; zero on failure
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate IntPtr PSDownloadCompletedSubscribe_Type(IntPtr owner, PSDownloadCompletedCallback callback, IntPtr context);

    /// <summary>
    /// Deletes a file in the camera
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSDeleteFile_Type(IntPtr session, int fileId);

    /// <summary>
    /// Gets the buffer of SysIntWrapper PSProp available on the camera
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSGetPropertyList_Type(IntPtr session, ref IntPtr data, ref int length);

    /// <summary>
    /// Gets the static name of a PSProp
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSGetPropertyName_Type(int prop, ref IntPtr name);

    /// <summary>
    /// Gets the value of a property
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSGetPropertyData_Type(IntPtr session, int prop, ref int value);

    /// <summary>
    /// Sets the value of a property
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSSetPropertyData_Type(IntPtr session, int prop, int value);

    /// <summary>
    /// Gets a buffer holding the PSProp_Desc of a property
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSGetPropertyDesc_Type(IntPtr session, int prop, ref IntPtr desc);

    /// <summary>
    /// Gets the static name of a property value
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSGetPropertyValName_Type(int prop, int value, ref IntPtr name);

    /// <summary>
    /// Subscribes to property list changes; zero on failure
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate IntPtr PSPropertyListChangedSubscribe_Type(IntPtr owner, PSPropertyListChangedCallback callback, IntPtr context);

    /// <summary>
    /// Subscribes to property value changes; zero on failure
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate IntPtr PSPropertyChangedSubscribe_Type(IntPtr owner, PSPropertyChangedCallback callback, IntPtr context);

    /// <summary>
    /// Gets the maximum zoom
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSGetMaximumZoom_Type(IntPtr session, ref int zoom);

    /// <summary>
    /// Gets the zoom
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSGetZoom_Type(IntPtr session, ref int zoom);

    /// <summary>
    /// Sets the zoom
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSSetZoom_Type(IntPtr session, int zoom);

    /// <summary>
    /// Subscribes to zoom changes; zero on failure
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate IntPtr PSZoomChangedSubscribe_Type(IntPtr owner, PSZoomChangedCallback callback, IntPtr context);

    /// <summary>
    /// Subscribes to completed zooms; zero on failure
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate IntPtr PSZoomCompletedSubscribe_Type(IntPtr owner, PSZoomCompletedCallback callback, IntPtr context);

    /// <summary>
    /// Subscribes to focus changes; zero on failure
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate IntPtr PSFocusChangedSubscribe_Type(IntPtr owner, PSFocusChangedCallback callback, IntPtr context);

    /// <summary>
    /// Gets the focus
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSGetFocus_Type(IntPtr session, ref int focus);

    /// <summary>
    /// Sets the focus
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSSetFocus_Type(IntPtr session, int focus);

    /// <summary>
    /// Subscribes to camera errors; zero on failure
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate IntPtr PSCameraErrorSubscribe_Type(IntPtr owner, PSCameraErrorCallback callback, IntPtr context);

    /// <summary>
    /// Restores the camera's default settings
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSResetCamera_Type(IntPtr session);

    /// <summary>
    /// Moves the focus by a step
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSFocusShift_Type(IntPtr session, int shift);

    /// <summary>
    /// Tells if the camera records video
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSIsVideoSupported_Type(IntPtr session, ref bool supported);

    /// <summary>
    /// Starts recording video
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSStartVideo_Type(IntPtr session);

    /// <summary>
    /// Stops recording video
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSStopVideo_Type(IntPtr session);

    /// <summary>
    /// Powers the camera down
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int PSPowerDown_Type(IntPtr session);

    // Callbacks handed to the subscriptions

    /// <summary>
    /// A camera was plugged in or out; devInfo is a PSCameraInfo buffer the callback frees
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void PSCameraListChangedCallback(IntPtr context, IntPtr devInfo, int connectionState);

    /// <summary>
    /// A camera failed to initialize; camSystemId is a UTF-16 buffer the callback frees
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void PSCameraInitializationErrorCallback(IntPtr context, int code, IntPtr camSystemId);

    /// <summary>
    /// A new preview frame is ready
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void PSNewPreviewFrameCallback(IntPtr context);

    /// <summary>
    /// A shot is done; fileInfo is a PSFileInfo buffer the callback frees
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void PSShootCompletedCallback(IntPtr context, IntPtr fileInfo);

    /// <summary>
    /// A download is done; resPath is a string buffer the callback frees
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void PSDownloadCompletedCallback(IntPtr context, int fileId, IntPtr resPath);

    /// <summary>
    /// The camera's property list changed
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void PSPropertyListChangedCallback(IntPtr context);

    /// <summary>
    /// A property value changed
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void PSPropertyChangedCallback(IntPtr context, int prop);

    /// <summary>
    /// The zoom changed
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void PSZoomChangedCallback(IntPtr context, int zoom);

    /// <summary>
    /// A zoom is done
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void PSZoomCompletedCallback(IntPtr context);

    /// <summary>
    /// The focus changed
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void PSFocusChangedCallback(IntPtr context, int focus);

    /// <summary>
    /// The camera failed, for example unplugged
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void PSCameraErrorCallback(IntPtr context, int code);
}
