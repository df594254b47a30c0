/*
 * Visualization messages for the message storage, each built from an object's project handle and
 * GUID, a text and a severity, with an optional length and position. The severity is stored in the
 * base class as an int and read back as the enum, and the IMessage members forward to the base
 * class. Common.AddVisualMessage files these under the visual message category.
 */
namespace PELTELOR.ElreVia.VisualObject
{
    using System;
    using PELTELOR.ElreVia.Core.Messages;
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.Utilities;

    /// <summary>
    /// A message of the visualization for the message storage.
    /// </summary>
    internal class VisualMessage : MessageStorageMessage, IMessage
    {
        /// <summary>
        /// The base constructor expects the project handle before the object GUID, the reverse of
        /// this constructor's parameter order.
        /// </summary>
        public VisualMessage(Guid gdObj, int nProjHandle, string stText, Severity sev, short sLength, long lPosition)
            : base(nProjHandle, gdObj, stText, (int)sev, sLength, lPosition)
        {
        }

        /// <summary>
        /// mo is read directly, so a null mo throws a NullReferenceException.
        /// </summary>
        public VisualMessage(IMetaObject mo, string stText, Severity sev, short sLength, long lPosition)
            : base(mo.ProjectHandle, mo.ObjectGuid, stText, (int)sev, sLength, lPosition)
        {
        }

        public VisualMessage(Guid gdObj, int nProjHandle, string stText, Severity sev)
            : base(nProjHandle, gdObj, stText, (int)sev)
        {
        }

        public VisualMessage(IMetaObject mo, string stText, Severity sev)
            : base(mo.ProjectHandle, mo.ObjectGuid, stText, (int)sev)
        {
        }

        public Severity Severity
        {
            // Reverses the (int)sev cast made by every constructor.
            get { return (Severity)this.SeverityInt; }
        }

        /// <summary>
        /// Explicit interface members forward to the base class, so IMessage callers see the same
        /// values.
        /// </summary>
        int IMessage.ProjectHandle
        {
            get { return this.ProjectHandle; }
        }

        Guid IMessage.ObjectGuid
        {
            get { return this.ObjectGuid; }
        }

        long IMessage.Position
        {
            get { return this.Position; }
        }

        short IMessage.PositionOffset
        {
            get { return this.PositionOffset; }
        }

        short IMessage.Length
        {
            get { return this.Length; }
        }

        string IMessage.Text
        {
            get { return this.Text; }
        }
    }
}
