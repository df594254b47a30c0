using System;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers (inserting an element that would contain itself throws it; the
    /// editor's mouse and add handlers catch it and show its message in a message box instead of
    /// the message list): an error whose message the user is to see at once.
    /// </summary>
    internal class ShowInMessageBoxException : Exception
    {
        internal ShowInMessageBoxException(string stMessage)
            : base(stMessage)
        {
        }
    }
}
