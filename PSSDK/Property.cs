using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PSSDK
{
    /// <summary>
    /// Civilian-friendly breakdown of PSProp_Desc
    /// </summary>
    class PropertyDesc : IDisposable
    {
        /// <summary>
        /// Handle to the PSProp_Desc
        /// </summary>
        private SDKObject propDesc;

        /// <summary>
        /// PSProp
        /// </summary>
        private PSProp prop;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">Session that issued the prop</param>
        /// <param name="prop_">Prop</param>
        public PropertyDesc(SDKObject session, PSProp prop_)
        {
            prop = prop_;
            IntPtr d = IntPtr.Zero;
            // Each PropertyDesc asks the session for a new native description; on failure this
            // throws before propDesc is assigned.
            PSResultException.GuardPSResult(Lib.Instance.PSGetPropertyDesc(session.Handle, (int)prop, ref d));
            propDesc = new SDKObject(d);
        }

        /// <summary>
        /// True if the property can be changed
        /// </summary>
        public bool isRW
        {
            get
            {
                PSProp_Desc pd = (PSProp_Desc)Marshal.PtrToStructure(propDesc.Handle, typeof(PSProp_Desc));
                // Only the exact value 1 means read-only; any other value is reported as writable.
                return pd.isReadOnly != 1;
            }
        }

        /// <summary>
        /// AvailableValues Generator. (Because list has been depreciate, and even worst, not recommend to return it)
        /// </summary>
        /// <remarks>
        /// This is NOT a List<ProperyValue> as it is described in the SDK documentation.
        /// This is an IEnumerable<ProperyValue> as it is more practical on the Civilian world.
        /// </remarks>
        public IEnumerable<ProperyValue> AvailableValues
        {
            get
            {
                // The structure is read once when enumeration starts; the native buffers it points
                // to must live until enumeration ends, which the owning SDKObject guarantees until
                // Dispose.
                PSProp_Desc pd = (PSProp_Desc)Marshal.PtrToStructure(propDesc.Handle, typeof(PSProp_Desc));
                IntPtr data = pd.availableValues;
                IntPtr extendedInfo = pd.extendedValueInfo;

                SysIntWrapper res;
                PSProp_ValExtendedInfo_ImageSize size;
                // availableValues is a packed array of SysIntWrapper values; the pointer moves by
                // one element size each pass.
                for (int i = 0; i < pd.availableValuesLength; data += Marshal.SizeOf(typeof(SysIntWrapper)), ++i)
                {
                    res = (SysIntWrapper)Marshal.PtrToStructure(data, typeof(SysIntWrapper));
                    // Only PS_ImageSize has a parallel extendedValueInfo array, read in step with
                    // the values; for example, element 2 pairs value 2 with size 2.
                    if (this.prop == PSProp.PS_ImageSize)
                    {
                        size = (PSProp_ValExtendedInfo_ImageSize)Marshal.PtrToStructure(extendedInfo, typeof(PSProp_ValExtendedInfo_ImageSize));
                        yield return new ProperyValue_ImageSize(prop, res.val, size.width, size.height);
                        // The size pointer moves only in the image-size branch, so both arrays
                        // stay aligned for that property.
                        extendedInfo += Marshal.SizeOf(typeof(PSProp_ValExtendedInfo_ImageSize));
                    }
                    else
                    {
                        yield return new ProperyValue(prop, res.val);
                    }
                }
            }
        }

        /// <summary>
        /// Dispose()
        /// </summary>
        public void Dispose()
        {
            this.propDesc.Dispose();
        }
    }

    /// <summary>
    /// Civilian-friendly version of a Session Prop
    /// </summary>
    public class Property
    {
        /// <summary>
        /// Session that owns the prop
        /// </summary>
        private SDKObject session;

        /// <summary>
        /// PSProp of this property
        /// </summary>
        public PSProp Prop
        {
            get;
            private set;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session_">Session that owns the prop</param>
        /// <param name="prop_">PSProp</param>
        internal Property(SDKObject session_, PSProp prop_)
        {
            session = session_;
            Prop = prop_;
        }

        /// <summary>
        /// Name of the prop
        /// </summary>
        public String Name
        {
            get
            {
                IntPtr n = IntPtr.Zero;
                PSResultException.GuardPSResult(Lib.Instance.PSGetPropertyName((int)Prop, ref n));
                return Marshal.PtrToStringAnsi(n);
            }
        }

        /// <summary>
        /// toString()
        /// </summary>
        /// <returns>Name</returns>
        public override String ToString()
        {
            return Name;
        }

        /// <summary>
        /// Raw PSValue
        /// </summary>
        public int PSValue
        {
            get
            {
                int res = 0;
                PSResultException.GuardPSResult(Lib.Instance.PSGetPropertyData(session.Handle, (int)Prop, ref res));
                return res;
            }
            set
            {
                PSResultException.GuardPSResult(Lib.Instance.PSSetPropertyData(session.Handle, (int)Prop, value));
            }
        }

        /// <summary>
        /// (Kind of) civilian-friendly current value (As a ProperyValue)
        /// </summary>
        public ProperyValue Value
        {
            get
            {
                foreach(ProperyValue p in this.AvailableValues)
                {
                    // Each pass calls PSValue again, which is a fresh native read for every value
                    // compared.
                    if (p.PSValue == this.PSValue)
                    {
                        return p;
                    }
                }
                // A current value that is not among the available values raises PS_FAILED instead
                // of returning null.
                throw new PSResultException(PSResult.PS_FAILED);
            }
            set
            {
                // Only the raw value is sent; the property the ProperyValue came from is not
                // checked against this one.
                PSValue = value.PSValue;
            }
        }

        /// <summary>
        /// private He exist to he less pain
        /// </summary>
        private PropertyDesc MkDesc()
        {
            return new PropertyDesc(session, Prop);
        }

        /// <summary>
        /// True if you can change the values
        /// </summary>
        public bool isRW
        {
            get
            {
                // A fresh description is fetched on every call and released straight away.
                using (PropertyDesc pd = this.MkDesc())
                {
                    return pd.isRW;
                }
            }
        }

        /// <summary>
        /// AvailableValues Generator. (Because list has been depreciate, and even worst, not recommend to return it)
        /// </summary>
        /// <remarks>
        /// This is NOT a List<ProperyValue> as it is described in the SDK documentation.
        /// This is an IEnumerable<ProperyValue> as it is more practical on the Civilian world.
        /// </remarks>
        public IEnumerable<ProperyValue> AvailableValues
        {
            get
            {
                // Because this is an iterator, the description is released only when enumeration
                // finishes or the enumerator is disposed; an abandoned foreach keeps it until
                // then.
                using (PropertyDesc pd = this.MkDesc())
                {
                    foreach (ProperyValue p in pd.AvailableValues)
                        yield return p;
                }
            }
        }

        /// <summary>
        /// Override Equals(object)
        /// </summary>
        /// <param name="obj">Objectto compare to</param>
        /// <returns>True if equal, else false</returns>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            Property s = (Property)obj;
            // Two properties are equal when they share a native session handle and a property id.
            return session.Handle == s.session.Handle && Prop == s.Prop;
        }
    }

    /// <summary>
    /// Civilian-friendly version of PropertyCollection
    /// </summary>
    public class PropertyCollection
    {
        /// <summary>
        /// Session that owns this collection
        /// </summary>
        private SDKObject session;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session_">Session that own this class</param>
        internal PropertyCollection(SDKObject session_)
        {
            session = session_;
        }

        /// <summary>
        /// Available Properties Generator. (Because list has been depreciate, and even worst, not recommend to return it)
        /// </summary>
        /// <remarks>
        /// This is NOT a List<Property> as it is described in the SDK documentation.
        /// This is an IEnumerable<Property> as it is more practical on the Civilian world.
        /// </remarks>
        public IEnumerable<Property> AvailableProperty
        {
            get
            {
                IntPtr data = IntPtr.Zero;
                int propNb = 0;
                // The list and its count come from the session; the buffer is wrapped in an
                // SDKObject so it is released when enumeration finishes.
                PSResultException.GuardPSResult(Lib.Instance.PSGetPropertyList(session.Handle, ref data, ref propNb));
                using (SDKObject dataObj = new SDKObject(data))
                {
                    SysIntWrapper res;
                    IntPtr iter = dataObj.Handle;
                    // Ids are read lazily as the caller iterates; stopping early disposes the
                    // buffer through the using block.
                    for (int i = 0; i < propNb; iter += Marshal.SizeOf(typeof(SysIntWrapper)), ++i)
                    {
                        res = (SysIntWrapper)Marshal.PtrToStructure(iter, typeof(SysIntWrapper));
                        yield return new Property(session, (PSProp)res.val);
                    }
                }
            }
        }

        /// <summary>
        /// Maximum zoom
        /// </summary>
        public int MaxZoom
        {
            get
            {
                int result = 0;
                // Zoom and focus values are passed through raw; their range checks are left to the
                // native library.
                PSResultException.GuardPSResult(Lib.Instance.PSGetMaximumZoom(session.Handle, ref result));
                return result;
            }
        }

        /// <summary>
        /// Current zoom
        /// </summary>
        public int Zoom
        {
            get
            {
                int result = 0;
                PSResultException.GuardPSResult(Lib.Instance.PSGetZoom(session.Handle, ref result));
                return result;
            }
            set
            {
                PSResultException.GuardPSResult(Lib.Instance.PSSetZoom(session.Handle, value));
            }
        }

        /// <summary>
        /// Current focus
        /// </summary>
        public int Focus
        {
            get
            {
                int result = 0;
                PSResultException.GuardPSResult(Lib.Instance.PSGetFocus(session.Handle, ref result));
                return result;
            }
            set
            {
                PSResultException.GuardPSResult(Lib.Instance.PSSetFocus(session.Handle, value));
            }
        }
    }
}
