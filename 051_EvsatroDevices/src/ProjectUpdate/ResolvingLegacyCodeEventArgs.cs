using System;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ProjectUpdate
{
    /// <summary>
    /// <see cref="EventArgs"/> used by the event <see cref="IProjectUpdatingExtensionPoint.BeforeProjectUpdating"/>.
    /// It allows to pass an object/interface, that conforms to legacy code behavior.
    /// </summary>
    public class ResolvingLegacyCodeEventArgs : ProjectUpdatingEventArgs
    {
        /// <summary>
        /// The base constructor checks the stub before ObjectGuid is set. An empty Guid is
        /// accepted.
        /// </summary>
        public ResolvingLegacyCodeEventArgs(IMetaObjectStub plcDeviceStub, Guid objectGuid)
            : base(plcDeviceStub)
        {
            ObjectGuid = objectGuid;
        }

        public Guid ObjectGuid { get; }
    }
}
