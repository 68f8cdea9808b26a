// Stands in for the host's argument exceptions.
using System;

namespace Cad.CyUtil
{
    public class BaseArgumentException : ArgumentException
    {
        public BaseArgumentException(string message) : base(message) { }

        public BaseArgumentException(string message, string paramName) : base(message, paramName) { }
    }

    public class BaseArgumentNullException : ArgumentNullException
    {
        public BaseArgumentNullException(string paramName) : base(paramName) { }

        public BaseArgumentNullException(string paramName, string message) : base(paramName, message) { }
    }
}
