using System;
using System.Linq;

namespace PSSDK
{
    /// <summary>
    /// Parent of all PSSDK exception
    /// </summary>
    public class PSException : Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PSException()
            : base()
        {
        }
    }

    /// <summary>
    /// Exception resulting from error flagged by PSResultException
    /// </summary>
    public class PSResultException : PSException
    {
        /// <summary>
        /// The result that triggered the error
        /// </summary>
        public PSResult Result
        {
            get;
            protected set;
        }

        /// <summary>
        /// Valid constructor
        /// </summary>
        /// <param name="res">The error</param>
        internal PSResultException(PSResult res)
        {
            this.Result = res;
        }

        /// <summary>
        /// Statically convert a result to a PSResultException
        /// </summary>
        /// <param name="r">Result to be converted</param>
        /// <exception cref="PSResultException">Thrown if the PSResult was not PS_OK</exception>
        internal static void GuardPSResult(int r)
        {
            // Any code other than PS_OK, including one missing from the enum, becomes an exception
            // carrying that code.
            PSResult res = (PSResult)r;
            if (res != PSResult.PS_OK)
            {
                throw new PSResultException(res);
            }
        }

        /// <summary>
        /// toString() override
        /// </summary>
        /// <returns>Name of the result</returns>
        public override String ToString()
        {
            // For a code that is not in the enum this prints the bare number.
            return Result.ToString();
        }
    }

    /// <summary>
    /// PSException that is thrown when an invalid handle (IntPtr.Zero) is returned by a PSSDK function
    /// </summary>
    public class PSHandleException : PSException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal PSHandleException()
            : base()
        {
        }

        /// <summary>
        /// Static function
        /// </summary>
        /// <param name="r">System pointer</param>
        /// <returns>Same IntPtr</returns>
        /// <exception cref="PSHandleException">Thrown if the handle is IntPtr.Zero</exception>
        internal static IntPtr GuardHandle(IntPtr r)
        {
            // Used where the native API signals failure by returning a zero handle instead of a
            // result code.
            if (r == IntPtr.Zero)
            {
                throw new PSHandleException();
            }

            return r;
        }
    }
}
