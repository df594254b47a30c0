/*
 * Rebuilds a Profibus slave and its modules from newer device descriptions while keeping their
 * settings. The constructor records the old slave and its children in a SlaveDpCache.
 * RecreateProfibusNetwork then removes the old slave, creates a new one under the same parent with
 * the cached name, GUID and index, and recreates each cached module under it in index order. Each
 * new object's connector parameters are filled from the cached parameter with the same ID,
 * including manual IEC addresses and one variable mapping, before the object is saved.
 */
namespace Evsatro.Devices.ProjectUpdate.Profibus.ProfibusPonto
{
    using System;
    using System.Linq;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using CodeBase;
    using CodeBase.Extensions;
    using CdsObjectsHelper.Devices;
    using CodeObject;

    public class NetworkFactory
    {
        /// <summary>
        /// Connector module types that select the slave's and each module's host parameters.
        /// </summary>
        internal const int SlaveConnectorModuleType = 33;
        internal const int ModuleConnectorModuleType = 36;

        /// <summary>
        /// Parameter IDs handled apart while copying; see SetManualAddressToNewMapping and
        /// IsSpecialParameter.
        /// </summary>
        private const long SlotSizeParameterId = 65538L;
        private const long ModuleConfigUnitParameterId = 327680L;
        private const long ModuleConfigLengthParameterId = 327681L;

        /// <summary>
        /// The cache must be built here, before RecreateProfibusNetwork removes the old slave,
        /// because the rebuild reads only from it.
        /// </summary>
        public NetworkFactory(IDeviceObject oldDeviceObject, string deviceVendorId)
        {
            this.ProjectHandle = AP.PrimaryProject.Handle;
            this.SlaveDpCache = new SlaveDpCache(oldDeviceObject, SlaveConnectorModuleType, deviceVendorId);
            this.OldSlaveDpStub = oldDeviceObject.ToStub();
        }

        public IMetaObjectStub OldSlaveDpStub { get; }

        public SlaveDpCache SlaveDpCache { get; }

        private int ProjectHandle { get; }

        /// <summary>
        /// The old slave goes first; the new slave takes the cached GUID, and modules come last
        /// because they are added under that GUID.
        /// </summary>
        public void RecreateProfibusNetwork(IDeviceIdentification newestDevIdent)
        {
            AP.Deps.ObjectMgr.RemoveObject(this.ProjectHandle, this.OldSlaveDpStub.ObjectGuid);
            this.RecreateDeviceFromCache(newestDevIdent);
            this.SlaveDpCache.ModuleCachers.ForEach(this.RecreateModuleFromCache);
        }

        /// <summary>
        /// Create the slave, copy parameters from the cache on the slave connector, then save.
        /// </summary>
        private void RecreateDeviceFromCache(IDeviceIdentification newestDevIdent)
        {
            IDeviceObject newDeviceObject = this.GetNewDeviceObjectModifiable(newestDevIdent);
            CopyParameterInformation(this.SlaveDpCache, newDeviceObject, SlaveConnectorModuleType);
            this.SaveDeviceObject(newDeviceObject);
        }

        /// <summary>
        /// Creates the slave, then reopens it by GUID for modification, because parameters are
        /// written into the returned object and saved afterwards.
        /// </summary>
        [Obsolete("Use `CdsObjectsHelper.Devices.Services.IAddNewDeviceToProject\u200B`")]
        private IDeviceObject GetNewDeviceObjectModifiable(IDeviceIdentification newestDevIdent)
        {
            var addedDevice = this.CreateAndAddDevice(newestDevIdent);
            return AP.Deps.ObjectMgr.GetObjectToModify(this.ProjectHandle, addedDevice.MetaObject.ObjectGuid).Object as IDeviceObject;
        }

        /// <summary>
        /// The new slave goes under the old slave's parent and reuses its cached name, GUID and
        /// sibling index.
        /// </summary>
        [Obsolete("Use `CdsObjectsHelper.Devices.Services.IAddNewDeviceToProject\u200B`")]
        private IDeviceObject CreateAndAddDevice(IDeviceIdentification newestDevIdent)
        {
            return CoDeSysDeviceHelper.CreateAndAddDeviceToProject(
                this.ProjectHandle, 
                this.OldSlaveDpStub.ParentObjectGuid, 
                newestDevIdent, 
                this.SlaveDpCache.Name, 
                this.SlaveDpCache.ObjectGuid, 
                null, 
                this.SlaveDpCache.Index);
        }

        private void RecreateModuleFromCache(ModuleCache moduleCacher)
        {
            IDeviceObject newModuleDeviceObject = GetModuleObjectModifiable(moduleCacher);
            CopyParameterInformation(moduleCacher, newModuleDeviceObject, ModuleConnectorModuleType);
            this.SaveDeviceObject(newModuleDeviceObject);
        }

        /// <summary>
        /// Finds the newest description by module type, ID and vendor-prefixed module ID, creates
        /// the module, and reopens it for modification.
        /// </summary>
        private IDeviceObject GetModuleObjectModifiable(ModuleCache moduleCacher)
        {
            IModuleIdentification currentModuleIdent = moduleCacher.DeviceIdentification as IModuleIdentification;
            string currentModuleId = this.GetModuleId(currentModuleIdent);
            IDeviceDescription newestModuleDevDesc = DeviceHelper.GetNewestDeviceDescription(currentModuleIdent.Type, currentModuleIdent.Id, currentModuleId);
            IDeviceObject newModDevObject = this.CreateAndAddModule(moduleCacher, currentModuleIdent, newestModuleDevDesc);
            return AP.Deps.ObjectMgr.GetObjectToModify(this.ProjectHandle, newModDevObject.MetaObject.ObjectGuid).Object as IDeviceObject;
        }

        /// <summary>
        /// Type comes from the cached identification, module ID and version from the newest
        /// description; the module is attached to the new slave through the cached slave GUID and
        /// identification ID.
        /// </summary>
        private IDeviceObject CreateAndAddModule(ModuleCache moduleCache, IModuleIdentification moduleIdentification, IDeviceDescription newestModuleDevDesc)
        {
            var identification = newestModuleDevDesc.DeviceIdentification as IModuleIdentification;
            string moduleId = identification.ModuleId;
            string version = newestModuleDevDesc.DeviceIdentification.Version;
            return CoDeSysDeviceHelper.CreateAddModuleToProject(
                this.ProjectHandle, 
                this.SlaveDpCache.ObjectGuid, 
                this.SlaveDpCache.DeviceIdentification.Id,
                moduleCache.ObjectGuid,
                moduleIdentification.Type,
                version,
                moduleId,
                moduleCache.Name,
                -1);
        }

        /// <summary>
        /// Prefixes the module ID with the vendor ID, e.g. vendor "0BAF" and module ID "12" give
        /// "0BAF_12".
        /// </summary>
        private string GetModuleId(IModuleIdentification moduleIdentification)
        {
            return this.SlaveDpCache.VendorId + "_" + moduleIdentification.ModuleId;
        }

        /// <summary>
        /// Walks the new object's host parameters on the given connector. A parameter with no
        /// cached counterpart only has its automatic address fixed; one with a counterpart is
        /// copied, and the two module config parameters are copied first by position, then by
        /// identifier.
        /// </summary>
        private void CopyParameterInformation(DeviceCache deviceCacher, IDeviceObject currentDevObj, int connectorModuleType)
        {
            var hostConnector = currentDevObj.Connectors.GetConnector(connectorModuleType);
            foreach (IParameter parameter in hostConnector.HostParameterSet)
            {
                var cachedParameter = deviceCacher.Parameters.GetParameter(parameter.Id);
                if (cachedParameter == null)
                {
                    SetManualAddressToNewMapping(parameter);
                }
                else
                {
                    if (this.IsSpecialParameter(parameter))
                    {
                        CopySpecialValues(parameter, cachedParameter);
                    }

                    CopyValues(parameter, cachedParameter);
                }
            }
        }

        /// <summary>
        /// Pairs sub-elements by index and stops at the shorter list: with 4 new and 3 cached
        /// sub-elements, the fourth keeps its new value. Leaves take the cached value.
        /// </summary>
        private void CopySpecialValues(IDataElement currentDataElement, IDataElement cachedDataElement)
        {
            if (cachedDataElement == null || currentDataElement == null)
            {
                return;
            }

            if (currentDataElement.HasSubElements)
            {
                for (var i = 0; i < currentDataElement.SubElements.Count && i < cachedDataElement.SubElements.Count; i++)
                {
                    var currentSubElement = currentDataElement.SubElements[i];
                    var cachedSubElement = cachedDataElement.SubElements[i];
                    CopySpecialValues(currentSubElement, cachedSubElement);
                }
            }
            else
            {
                currentDataElement.Value = cachedDataElement.Value;
            }
        }

        /// <summary>
        /// Copies the IO mapping at this level, then recurses into sub-elements matched by
        /// Identifier. Unmatched new sub-elements keep their values, unmatched cached ones are
        /// ignored, and leaves take the cached value.
        /// </summary>
        private void CopyValues(IDataElement currentDataElement, IDataElement cachedDataElement)
        {
            CopyIoMappingValues(currentDataElement, cachedDataElement);

            if (currentDataElement.HasSubElements)
            {
                foreach (IDataElement currentSubElement in currentDataElement.SubElements)
                {
                    IDataElement newSubElement = GetCachedSubElementByCurrent(currentSubElement, cachedDataElement);
                    if (newSubElement != null)
                    {
                        CopyValues(currentSubElement, newSubElement);
                    }
                }
            }
            else
            {
                currentDataElement.Value = cachedDataElement.Value;
            }
        }

        /// <summary>
        /// Acts only on the slot size parameter: an automatically assigned IEC address is read and
        /// written back with automatic assignment off, so the address the new object got stays
        /// fixed.
        /// </summary>
        private void SetManualAddressToNewMapping(IParameter parameter)
        {
            if (parameter.Id != SlotSizeParameterId)
            {
                return;
            }

            var ioMapping = parameter.IoMapping;
            if (ioMapping == null)
            {
                return;
            }

            if (ioMapping.AutomaticIecAddress)
            {
                var address = ioMapping.IecAddress;
                ioMapping.AutomaticIecAddress = false;
                ioMapping.IecAddress = address;
            }
        }

        /// <summary>
        /// Only a manual cached address is carried over; with an automatic one the new mapping
        /// keeps its own address. If cached variable mappings exist, only the first is added.
        /// </summary>
        private void CopyIoMappingValues(IDataElement currentDataElement, IDataElement cachedDataElement)
        {
            var cachedIoMapping = cachedDataElement.IoMapping;
            var currentIoMapping = currentDataElement.IoMapping;
            if (cachedIoMapping == null || currentIoMapping == null)
            {
                return;
            }

            if (!cachedIoMapping.AutomaticIecAddress)
            {
                currentIoMapping.AutomaticIecAddress = false;
                currentIoMapping.IecAddress = cachedIoMapping.IecAddress;
            }

            IVariableMappingCollection cachedVarMappings = cachedDataElement.IoMapping.VariableMappings;
            if (cachedVarMappings.Count > 0)
            {
                IVariableMapping varMapping = cachedVarMappings.Cast<IVariableMapping>().FirstOrDefault();
                currentIoMapping.VariableMappings.AddMapping(varMapping.Variable, varMapping.CreateVariable);
            }
        }

        private IDataElement GetCachedSubElementByCurrent(IDataElement currentSubElement, IDataElement cachedDataElement)
        {
            // First cached sub-element with the same Identifier, or null when none matches.
            return cachedDataElement.SubElements.Cast<IDataElement>().FirstOrDefault(s => s.Identifier == currentSubElement.Identifier);
        }

        private bool IsSpecialParameter(IParameter parameter)
        {
            return parameter.Id == ModuleConfigUnitParameterId || parameter.Id == ModuleConfigLengthParameterId;
        }

        /// <summary>
        /// Saves only objects opened for modification; a null object or meta object is skipped.
        /// </summary>
        private void SaveDeviceObject(IDeviceObject deviceObject)
        {
            if (deviceObject?.MetaObject?.IsToModify == true)
            {
                deviceObject.MetaObject.Save(true, null);
            }
        }
    }
}
