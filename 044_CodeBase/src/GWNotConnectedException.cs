using System;

namespace CodeBase
{
    /// <summary>
    /// Thrown when the gateway the product talks to the controllers through is not connected.
    /// </summary>
    public class GWNotConnectedException : Exception
    {
        public GWNotConnectedException()
            : base("The gateway is not connected.")
        {
        }
    }
}
