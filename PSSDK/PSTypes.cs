using System;
using System.Runtime.InteropServices;

namespace PSSDK
{
    /// <summary>
    /// Result code of every SDK call
    /// </summary>
    public enum PSResult
    {
        /// <summary>Success</summary>
        PS_OK = 0,
        /// <summary>The call failed</summary>
        PS_FAILED,
        /// <summary>Another process already holds the SDK</summary>
        PS_ALREADY_RUNNING,
        /// <summary>Unknown camera, file, property or value, or a value out of range</summary>
        PS_INVALID_PARAMETER,
        /// <summary>The property cannot be changed</summary>
        PS_READ_ONLY,
        /// <summary>The camera does not support the call</summary>
        PS_NOT_SUPPORTED,
        /// <summary>The camera could not be initialized</summary>
        PS_CAMERA_INIT_FAILED,
        /// <summary>The camera is no longer connected</summary>
        PS_CAMERA_DISCONNECTED
    }

    /// <summary>
    /// Connection state of a camera
    /// </summary>
    public enum PSCameraConnectionState
    {
        /// <summary>Unplugged</summary>
        PS_DISCONNECTED = 0,
        /// <summary>Plugged in</summary>
        PS_CONNECTED
    }

    /// <summary>
    /// State of the live preview
    /// </summary>
    public enum PSPreviewState
    {
        /// <summary>No preview frames</summary>
        PS_PREVIEW_OFF = 0,
        /// <summary>Preview frames are sent</summary>
        PS_PREVIEW_ON
    }

    /// <summary>
    /// Camera properties
    /// </summary>
    public enum PSProp
    {
        /// <summary>Shooting mode; it decides which other properties are available</summary>
        PS_ShootingMode = 0,
        /// <summary>Size of the pictures</summary>
        PS_ImageSize,
        /// <summary>White balance</summary>
        PS_WhiteBalance,
        /// <summary>ISO speed</summary>
        PS_ISOSpeed,
        /// <summary>Battery level (read-only)</summary>
        PS_BatteryLevel
    }

    /// <summary>
    /// Information of a camera
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct PSCameraInfo
    {
        /// <summary>Id of the camera, used to open a session</summary>
        public int id;
        /// <summary>Name</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String name;
        /// <summary>PSM version</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public String psmVersion;
        /// <summary>USB system id</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String systemId;
        /// <summary>Serial number</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public String serialNumber;

        /// <summary>
        /// Empty camera information
        /// </summary>
        public static readonly PSCameraInfo Default = new PSCameraInfo();
    }

    /// <summary>
    /// A file in the camera's memory
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct PSFileInfo
    {
        /// <summary>Id of the file</summary>
        public int id;
        /// <summary>File name</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String name;
    }

    /// <summary>
    /// Native description of a property
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct PSProp_Desc
    {
        /// <summary>1 if the property cannot be changed</summary>
        public int isReadOnly;
        /// <summary>Number of available values</summary>
        public int availableValuesLength;
        /// <summary>Array of SysIntWrapper available values</summary>
        public IntPtr availableValues;
        /// <summary>Parallel array of extended value information (PS_ImageSize only)</summary>
        public IntPtr extendedValueInfo;
    }

    /// <summary>
    /// Extended information of a PS_ImageSize value
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct PSProp_ValExtendedInfo_ImageSize
    {
        /// <summary>Width in pixels</summary>
        public int width;
        /// <summary>Height in pixels</summary>
        public int height;
    }

    /// <summary>
    /// One native int of an array
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct SysIntWrapper
    {
        /// <summary>Value</summary>
        public int val;
    }
}
