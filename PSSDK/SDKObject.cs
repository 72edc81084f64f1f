using System;

namespace PSSDK
{
    /// <summary>
    /// Owns one native handle or buffer handed out by the SDK and hands it back with PSFree
    /// </summary>
    /// <remarks>
    /// Buffers (camera list, property list, property description) and objects (camera manager,
    /// session, subscription) are all released the same way; freeing a subscription ends it.
    /// </remarks>
    class SDKObject : IDisposable
    {
        /// <summary>
        /// Native handle or buffer
        /// </summary>
        public IntPtr Handle
        {
            get;
            private set;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="handle">Native handle or buffer to own</param>
        public SDKObject(IntPtr handle)
        {
            Handle = handle;
        }

        /// <summary>
        /// Hands the handle back to the SDK, once
        /// </summary>
        public void Dispose()
        {
            if (Handle != IntPtr.Zero)
            {
                Lib.Instance.PSFree(Handle);
                Handle = IntPtr.Zero;
            }
        }
    }
}
