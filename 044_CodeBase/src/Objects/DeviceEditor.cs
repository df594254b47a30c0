using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.Objects
{
    /// <summary>
    /// Reads, modifies and saves one device object of the object manager: its connectors and the
    /// values of their parameters.
    /// </summary>
    public class DeviceEditor : IEditor
    {
        private IMetaObject metaObject;

        public DeviceEditor(IMetaObjectStub stub)
        {
            ProjectHandle = stub.ProjectHandle;
            ObjectGuid = stub.ObjectGuid;
        }

        public DeviceEditor(IMetaObject metaObject)
        {
            ProjectHandle = metaObject.ProjectHandle;
            ObjectGuid = metaObject.ObjectGuid;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }

        /// <summary>
        /// The value of the connector's parameter, or of its sub-element when one is named; a
        /// missing parameter reads as null unless it must exist. Setting writes into the device
        /// opened for modifying.
        /// </summary>
        public string this[int connectorId, long parameterId, string subElement, bool mustExist]
        {
            get => GetElement(GetObjectToRead(), connectorId, parameterId, subElement, mustExist)?.Value;
            set
            {
                IDataElement element = GetElement(GetObjectToModify(), connectorId, parameterId, subElement, mustExist);
                if (element != null)
                {
                    element.Value = value;
                }
            }
        }

        /// <summary>
        /// The value of the parameter (or its sub-element) on the first connector that matches, as
        /// the indexer by connector id gives it.
        /// </summary>
        public string this[Func<IConnector, bool> selectConnector, long parameterId, string subElement = null, bool mustExist = false]
        {
            get => GetElement(GetObjectToRead(), selectConnector, parameterId, subElement, mustExist)?.Value;
            set
            {
                IDataElement element = GetElement(GetObjectToModify(), selectConnector, parameterId, subElement, mustExist);
                if (element != null)
                {
                    element.Value = value;
                }
            }
        }

        public IMetaObject GetObjectToRead() => metaObject ?? SystemInstances.ObjectMgr.GetObjectToRead(ProjectHandle, ObjectGuid);

        public IMetaObject GetObjectToModify()
        {
            if (metaObject == null)
            {
                metaObject = SystemInstances.ObjectMgr.GetObjectToModify(ProjectHandle, ObjectGuid);
            }

            return metaObject;
        }

        /// <summary>
        /// The first connector of the device that matches, read from the device opened for
        /// modifying when asked to.
        /// </summary>
        public IConnector GetConnector(Func<IConnector, bool> match, bool toModify)
        {
            IMetaObject device = toModify ? GetObjectToModify() : GetObjectToRead();
            return ((IDeviceObject)device.Object).Connectors.OfType<IConnector>().FirstOrDefault(match);
        }

        public void Reload() => metaObject = null;

        public void Save(bool commit)
        {
            if (metaObject != null && metaObject.IsToModify)
            {
                SystemInstances.ObjectMgr.SetObject(metaObject, commit);
            }

            metaObject = null;
        }

        private static IDataElement GetElement(IMetaObject device, int connectorId, long parameterId, string subElement, bool mustExist)
        {
            return GetElement(device, c => c.ConnectorId == connectorId, parameterId, subElement, mustExist);
        }

        private static IDataElement GetElement(IMetaObject device, Func<IConnector, bool> selectConnector, long parameterId, string subElement, bool mustExist)
        {
            IConnector connector = ((IDeviceObject)device.Object).Connectors.OfType<IConnector>().FirstOrDefault(selectConnector);
            IDataElement element = connector != null && connector.HostParameterSet.Contains(parameterId) ? connector.HostParameterSet.GetParameter(parameterId) : null;
            if (element != null && subElement != null)
            {
                element = element[subElement];
            }

            if (element == null && mustExist)
            {
                throw new KeyNotFoundException($"The device has no parameter {parameterId} {subElement} on connector {connector?.ConnectorId}.");
            }

            return element;
        }

        /// <summary>
        /// The connector's parameter (or its sub-element) of the device as read, as the indexer
        /// by connector id gives its value.
        /// </summary>
        public IDataElement GetDataElement(int connectorId, long parameterId, string subElement, bool mustExist)
        {
            return GetElement(GetObjectToRead(), connectorId, parameterId, subElement, mustExist);
        }

        /// <summary>
        /// The parameter of the first connector that matches, of the device opened for modifying
        /// when asked to; null if it is missing.
        /// </summary>
        public IParameter GetParameter(Func<IConnector, bool> selectConnector, long parameterId, bool toModify)
        {
            IConnector connector = GetConnector(selectConnector, toModify);
            return connector != null && connector.HostParameterSet.Contains(parameterId) ? connector.HostParameterSet.GetParameter(parameterId) : null;
        }
    }
}
