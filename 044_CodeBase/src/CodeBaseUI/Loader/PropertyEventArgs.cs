using System;

namespace CodeBaseUI.Loader
{
    /// <summary>
    /// Names the bound property a <see cref="FormParameterLoader"/> event is about.
    /// </summary>
    public class PropertyEventArgs : EventArgs
    {
        public PropertyEventArgs(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }
}
