namespace Evsatro.Utilities.IecVar
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Only Write is a set bit; Read is the zero value.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames", Justification = "TODO: Fix and remove this when possible.")]
    [Flags]
    public enum Access
    {
        Read = 0,
        Write = 1,

        // The newer device model's name for a range that is only reserved (neither read nor written).
        None = Read,
    }

    /// <summary>
    /// Implemented by objects that report every direct address they read or write.
    /// </summary>
    public interface IIecVariableReferenceble
    {
        System.Collections.Generic.IEnumerable<IecVariableRef> GetAllIecVariables();
    }

    /// <summary>
    /// Says whether other objects may share an address range.
    /// </summary>
    public enum ShareOption
    {
        NotAllowed = 0,
        AllowedWithWarning = 1,
        Allowed = 2,

        // The names the device data of the newer device model gives the same three rules.
        None = NotAllowed,
        Deny = NotAllowed,
        Exclusive = NotAllowed,
        ReadOnly = AllowedWithWarning,
        ReadWrite = Allowed,
        Shared = Allowed,
        Everyone = Allowed,

        // The names the project's address overlap check gives two of them (an error, a warning).
        ExclusiveWrite = NotAllowed,
        Share = AllowedWithWarning,
    }

    /// <summary>
    /// An immutable record of one object's use of an address range, with its access and share
    /// rules.
    /// </summary>
    public class IecVariableRef
    {
        public IecVariableRef(IecVariableRange range, Access access, ShareOption shareRead, ShareOption shareWrite, Guid objectId, Guid objectIdModbus, string objectName, string fieldName)
        {
            Range = range;
            Access = access;
            ShareRead = shareRead;
            ShareWrite = shareWrite;
            ObjectId = objectId;
            ObjectIdModbus = objectIdModbus;
            FieldName = fieldName;
            ObjectName = objectName;
        }

        public IecVariableRange Range { get; }

        public Access Access { get; }

        public ShareOption ShareRead { get; }

        public ShareOption ShareWrite { get; }

        public Guid ObjectId { get; }

        public Guid ObjectIdModbus { get; }

        public string ObjectName { get; }

        public string FieldName { get; }
    }
}
