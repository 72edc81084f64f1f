using System;
using System.Runtime.InteropServices;

namespace PSSDK
{
    /// <summary>
    /// Civilian-friendly class that represent a PSProp value (a propriety) name can be accessed through Name
    /// </summary>
    public class ProperyValue
    {
        /// <summary>
        /// PSProp type
        /// </summary>
        private PSProp prop;

        /// <summary>
        /// PSProp value associated with this instance
        /// </summary>
        public int PSValue
        {
            get;
            private set;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="prop_">Associated PSProp</param>
        /// <param name="psvalue_">PSValue</param>
        public ProperyValue(PSProp prop_, int psvalue_)
        {
            // Stores only the property id and the raw value; the readable name is looked up from
            // the SDK each time it is asked for.
            prop = prop_;
            PSValue = psvalue_;
        }

        /// <summary>
        /// Name of the value
        /// </summary>
        public String Name
        {
            get
            {
                IntPtr v = IntPtr.Zero;
                // The name depends only on the property and the value, not on a session, so no
                // session handle is passed.
                PSResultException.GuardPSResult(Lib.Instance.PSGetPropertyValName((int)prop, PSValue, ref v));
                // Read as an ANSI string; the returned pointer is not freed here.
                return Marshal.PtrToStringAnsi(v);
            }
        }

        /// <summary>
        /// Overide ToString()
        /// </summary>
        /// <returns>Name of the value</returns>
        public override String ToString()
        {
            return Name;
        }

        /// <summary>
        /// Override Equals(Object)
        /// </summary>
        /// <param name="obj">Object to compare to</param>
        /// <returns>True if equal else false</returns>
        public override bool Equals(object obj)
        {
            // The exact type must match, so a ProperyValue and a ProperyValue_ImageSize with the
            // same property and value are never equal.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            ProperyValue s = (ProperyValue) obj;
            // Equals is overridden without GetHashCode, so equal values may still land in
            // different hash buckets.
            return prop == s.prop && PSValue == s.PSValue;
        }
    }

    /// <summary>
    /// Civilian-friendly version of PSProp_ValExtendedInfo_ImageSize. Can naturally handle string marshalling.
    /// </summary>
    public class ProperyValue_ImageSize : ProperyValue
    {
        /// <summary>
        /// Width
        /// </summary>
        public int Width
        {
            get;
            private set;
        }

        /// <summary>
        /// Height
        /// </summary>
        public int Height
        {
            get;
            private set;
        }

        /// <summary>
        /// Constuctor
        /// </summary>
        /// <param name="prop_">Associated PSProp</param>
        /// <param name="psvalue_">Associated PSValue</param>
        /// <param name="w">Width</param>
        /// <param name="h">Height</param>
        public ProperyValue_ImageSize(PSProp prop_, int psvalue_, int w, int h) : base(prop_, psvalue_)
        {
            Width = w;
            Height = h;
        }

        /// <summary>
        /// toString()
        /// </summary>
        /// <returns>NameOfSize (WxH)</returns>
        public override string ToString()
        {
            // For example, a value named "Large" of size 4000 by 3000 prints as "Large
            // (4000x3000)".
            return String.Format("{0} ({1}x{2})", Name, Width, Height);
        }
    }
}
