using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;
using CodeObject;

namespace Protocols.PreventModification
{
    /// <summary>
    /// Keeps one object the product writes itself (a GVL or POU under each PLC's application),
    /// known by its mark, or by the GUID older projects stored it under.
    /// </summary>
    public interface IObjectService
    {
        /// <summary>The GUID older projects stored the object under.</summary>
        Guid LegacyObjectGuid { get; }

        string ObjectName { get; }

        /// <summary>The objects of the project that belong to the service.</summary>
        IEnumerable<ObjectRef> GetObjects(int projectHandle);

        /// <summary>
        /// Writes the declaration and, unless null, the implementation of the PLC's object (created
        /// when missing and the service creates it), then lets edit change it before it is saved.
        /// </summary>
        void UpdateObjectFromPlc(IMetaObjectStub plcDeviceStub, string interfaceContent, string implementationContent, Action<IEditor> edit);

        /// <summary>Makes the object one of the service's and guards it as the service's objects are.</summary>
        void AddPreventModification(int projectHandle, Guid objectGuid);
    }
}
