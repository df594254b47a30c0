namespace PELTELOR.ElreVia.VisualObject
{
    using System;
    using PELTELOR.ElreVia.Core.Messages;

    /// <summary>
    /// Written from its callers (the download of the web visualisation's files): a message about the
    /// web visualisation for the message storage, naming the client object it is about (or none) and
    /// the position in it.
    /// </summary>
    internal class WebVisuMessage : VisualMessage
    {
        public WebVisuMessage(string stText, Severity sev, Guid gdObj, int nProjHandle, long lPosition)
            : base(gdObj, nProjHandle, stText, sev, 0, lPosition)
        {
        }
    }
}
