using System;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// The online visualisation could not register as a client of the application on the device; the message says why.
    /// Written from its callers (the online renderer's login throws it, the editor reports its message when it goes online).
    /// </summary>
    public class ClientRegistrationFailedException : Exception
    {
        public ClientRegistrationFailedException(string stMessage)
            : base(stMessage)
        {
        }
    }
}
