/*
 * Rebuilds a Profibus slave and its modules from a snapshot taken before the old slave is deleted.
 * The constructor caches the slave and its ordered modules through SlaveDpCache.
 * RecreateProfibusNetwork then removes the old slave and creates the newest device in its place,
 * using the cached parent, name, guid and index. Each module is then recreated under it with the
 * newest matching description. After each object is created, its parameters are filled from the
 * cached ones, matched by parameter Id, and the object is saved.
 */
using System;
using System.Linq;
using CodeObject;
using CodeBase;
using CodeBase.Extensions;

using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Devices.ProjectUpdate.Profibus.ProfibusPonto
{
    public class NetworkFactory
    {
        /// <summary>
        /// The cache must be built here, before RecreateProfibusNetwork removes the old object,
        /// because it is the only source for the rebuilt parameters and the module list.
        /// </summary>
        public NetworkFactory(IDeviceObject oldDeviceObject, string deviceVendorId)
        {
            this.ProjectHandle = AP.PrimaryProject.Handle;
            this.SlaveDpCache = new SlaveDpCache(oldDeviceObject, 33, deviceVendorId);
            this.OldSlaveDpStub = oldDeviceObject.ToStub();
        }

        public IMetaObjectStub OldSlaveDpStub { get; }
        public SlaveDpCache SlaveDpCache { get; }
        private int ProjectHandle { get; }
        /// <summary>
        /// The slave is recreated before the modules because each module is added under
        /// SlaveDpCache.ObjectGuid, the guid reused for the new slave; modules are recreated in the
        /// cached Index order.
        /// </summary>
        public void RecreateProfibusNetwork(IDeviceIdentification newestDevIdent)
        {
            AP.ObjectMgr.RemoveObject(ProjectHandle, OldSlaveDpStub.ObjectGuid);
            RecreateDeviceFromCache(newestDevIdent);
            SlaveDpCache.ModuleCachers.ForEach(RecreateModuleFromCache);
        }

        private void RecreateDeviceFromCache(IDeviceIdentification newestDevIdent)
        {
            IDeviceObject deviceObject = GetNewDeviceObjectModifiable(newestDevIdent);
            CopyParameterInformation(this.SlaveDpCache, deviceObject, 33);
            SaveDeviceObject(deviceObject);
        }

        /// <summary>
        /// Creation returns the added object, which is then fetched again through GetObjectToModify
        /// so its parameters can be changed and saved.
        /// </summary>
        private IDeviceObject GetNewDeviceObjectModifiable(IDeviceIdentification newestDevIdent)
        {
            IDeviceObject newestDevObj = CreateAndAddDevice(newestDevIdent);
            return AP.ObjectMgr.GetObjectToModify(ProjectHandle, newestDevObj.MetaObject.ObjectGuid).Object as IDeviceObject;
        }

        private IDeviceObject CreateAndAddDevice(IDeviceIdentification newestDevIdent)
        {
            // Passing the cached name, guid and index keeps the new slave at the old slave's
            // position, under the same parent and with the same identity.
            return CoDeSysDeviceHelper.CreateAndAddDeviceToProject(ProjectHandle, OldSlaveDpStub.ParentObjectGuid
                                                                                , newestDevIdent
                                                                                , SlaveDpCache.Name
                                                                                , SlaveDpCache.ObjectGuid
                                                                                , index: SlaveDpCache.Index);
        }

        private void RecreateModuleFromCache(ModuleCache moduleCacher)
        {
            IDeviceObject deviceObject = GetModuleObjectModifiable(moduleCacher);
            CopyParameterInformation(moduleCacher, deviceObject, 36);
            SaveDeviceObject(deviceObject);
        }

        /// <summary>
        /// The lookup id joins the slave's vendor id and the module's old ModuleId with an
        /// underscore; for example, vendor "0BB0" and ModuleId "12" give "0BB0_12". The newest
        /// description is searched by the old module's Type and Id together with that id.
        /// </summary>
        private IDeviceObject GetModuleObjectModifiable(ModuleCache moduleCacher)
        {
            var moduleIdentification = moduleCacher.DeviceIdentification as IModuleIdentification;
            var newModuleId = GetModuleId(moduleIdentification);
            var newestModuleDevDesc = DeviceHelper.GetNewestDeviceDescription(moduleIdentification.Type, moduleIdentification.Id, newModuleId);

            var newModuleObj = this.CreateAndAddModule(moduleCacher, moduleIdentification, newestModuleDevDesc);
            return AP.ObjectMgr.GetObjectToModify(ProjectHandle, newModuleObj.MetaObject.ObjectGuid).Object as IDeviceObject;
        }

        private IDeviceObject CreateAndAddModule(ModuleCache moduleCache, IModuleIdentification moduleIdentification, IDeviceDescription newestModuleDevDesc)
        {
            // The new module takes the ModuleId and version of the newest description but keeps
            // the cached module's guid and name, and it is attached to the new slave.
            var newestModuleIdentification = newestModuleDevDesc.DeviceIdentification as IModuleIdentification;
            var newModuleId = newestModuleIdentification.ModuleId;
            var newestModuleVersion = newestModuleDevDesc.DeviceIdentification.Version;

            return CoDeSysDeviceHelper.CreateAddModuleToProject(ProjectHandle, this.SlaveDpCache.ObjectGuid, this.SlaveDpCache.DeviceIdentification.Id
                , moduleCache.ObjectGuid, moduleIdentification.Type, newestModuleVersion, newModuleId, moduleCache.Name);
        }

        private string GetModuleId(IModuleIdentification moduleIdentification)
        {
            return this.SlaveDpCache.VendorId + "_" + moduleIdentification.ModuleId;
        }

        /// <summary>
        /// Walks the new object's parameters on the given connector and looks up each one by Id in
        /// the cached set. A parameter with no cached match keeps its default, except that an
        /// automatic address on process data is fixed in place. Special parameters first get an
        /// index-paired copy and then the general identifier-paired copy.
        /// </summary>
        private void CopyParameterInformation(DeviceCache deviceCacher, IDeviceObject currentDevObj, int connectorModuleType)
        {
            IConnector connectorModule = currentDevObj.Connectors.GetConnector(connectorModuleType);
            var currentDataElements = connectorModule.HostParameterSet;

            foreach (IParameter currentDataElement in currentDataElements)
            {
                var cachedDataElement = deviceCacher.Parameters.GetParameter(currentDataElement.Id);
                if (cachedDataElement == null)
                {
                    SetManualAddressToNewMapping(currentDataElement);
                    continue;
                }

                if (IsSpecialParameter(currentDataElement))
                {
                    CopySpecialValues(currentDataElement, cachedDataElement);
                }

                CopyValues(currentDataElement, cachedDataElement);
            }
        }

        /// <summary>
        /// Copy values for specific parameters: Cycle time and Watchdog time (SSOK Id)
        /// </summary>
        private void CopySpecialValues(IDataElement currentDataElement, IDataElement cachedDataElement)
        {
            if (cachedDataElement == null || currentDataElement == null)
            {
                return;
            }

            // Recursion ends at leaf elements, where the cached value replaces the new one.
            if (currentDataElement.HasSubElements)
            {
                // Sub-elements are paired by index; those beyond the cached element's count keep
                // their new values.
                for (int i = 0; i < currentDataElement.SubElements.Count && i < cachedDataElement.SubElements.Count; i++)
                {
                    IDataElement currentSubDataElement = currentDataElement.SubElements[i];
                    IDataElement cachedSubDataElement = cachedDataElement.SubElements[i];
                    CopySpecialValues(currentSubDataElement, cachedSubDataElement);
                }
            }
            else
            {
                currentDataElement.Value = cachedDataElement.Value;
            }
        }

        /// <summary>
        /// Copies the IO mapping settings at every level, then the values. Sub-elements are paired
        /// by Identifier, and a new sub-element without a cached twin keeps its own value and
        /// subtree.
        /// </summary>
        private void CopyValues(IDataElement currentDataElement, IDataElement cachedDataElement)
        {
            CopyIoMappingValues(currentDataElement, cachedDataElement);

            if (currentDataElement.HasSubElements)
            {
                foreach (IDataElement currentSubDataElement in currentDataElement.SubElements)
                {
                    IDataElement cachedSubDataElement = GetCachedSubElementByCurrent(currentSubDataElement, cachedDataElement);
                    if (cachedSubDataElement != null)
                    {
                        this.CopyValues(currentSubDataElement, cachedSubDataElement);
                    }
                }
            }
            else
            {
                currentDataElement.Value = cachedDataElement.Value;
            }
        }

        /// <summary>
        /// Changes issues with link to auto-generated variable (issue #19633).
        /// </summary>
        private void SetManualAddressToNewMapping(IParameter parameter)
        {
            if (parameter.Id != 65538)   // Only Process data have automatic address.
            {
                return;
            }
            var ioMapping = parameter.IoMapping;
            if (ioMapping == null)
            {
                return;
            }

            // The address is read while automatic addressing is still on and written back after
            // switching it off, so the address generated now stays as a fixed one.
            if (ioMapping.AutomaticIecAddress)
            {
                string oldAddress = ioMapping.IecAddress;
                ioMapping.AutomaticIecAddress = false;
                ioMapping.IecAddress = oldAddress;
            }
        }

        /// <summary>
        /// Only a manual address in the cache is carried over; when the cached mapping was
        /// automatic, the new mapping's addressing is left as it is. Of the cached variable
        /// mappings, only the first is added to the new ones.
        /// </summary>
        private void CopyIoMappingValues(IDataElement currentDataElement, IDataElement cachedDataElement)
        {
            var hostIoMapping = cachedDataElement.IoMapping;
            var currentIoMapping = currentDataElement.IoMapping;
            if (hostIoMapping == null || currentIoMapping == null)
            {
                return;
            }

            if (!hostIoMapping.AutomaticIecAddress)
            {
                currentIoMapping.AutomaticIecAddress = false;
                currentIoMapping.IecAddress = hostIoMapping.IecAddress;
            }

            IVariableMappingCollection variableMappings = cachedDataElement.IoMapping.VariableMappings;
            if (variableMappings.Count > 0)
            {
                var firstVariableMapping = variableMappings.Cast<IVariableMapping>().FirstOrDefault();
                currentIoMapping.VariableMappings.AddMapping(firstVariableMapping.Variable, firstVariableMapping.CreateVariable);
            }
        }

        /// <summary>
        /// Returns the first cached sub-element with the same Identifier, or null when none
        /// matches.
        /// </summary>
        private IDataElement GetCachedSubElementByCurrent(IDataElement currentSubElement, IDataElement cachedDataElement)
        {
            return cachedDataElement.SubElements.Cast<IDataElement>().FirstOrDefault(s => s.Identifier == currentSubElement.Identifier);
        }

        private bool IsSpecialParameter(IParameter parameter)
        {
            return parameter.Id == 327680L
                || parameter.Id == 327681L;
        }

        /// <summary>
        /// Saves only objects obtained in modify state; a null object or a null meta object is
        /// skipped.
        /// </summary>
        private void SaveDeviceObject(IDeviceObject deviceObject)
        {
            if (deviceObject?.MetaObject?.IsToModify == true)
            {
                (deviceObject as IObject)?.MetaObject?.Save(true);
            }
        }
    }
}
