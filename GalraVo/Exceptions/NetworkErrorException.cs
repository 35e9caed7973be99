using System;

namespace GalraVo.Exceptions
{
    /// <summary>
    /// Thrown when a request is made while the phone has no network.
    /// </summary>
    public class NetworkErrorException : Exception
    {
        public NetworkErrorException(string message) : base(message)
        {
        }
    }
}
