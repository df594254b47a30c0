/*
 * Lists the variables and IEC addresses bound to the I/O channels of the primary project's PLC
 * device, as OriginVariable records tied to the active application. GetOriginVariables checks for
 * the PLC and the active application, and GetDevicesToVerify walks the device tree. The query in
 * GetOriginVariablesFromIoModules then visits every input or output parameter of each connector.
 * The GetVariableNames overloads decide per mapping whether a variable name, the IEC address or
 * both are reported. All results are produced lazily, and one IMappingVariable is shared by every
 * parameter, so each name is read from it right after its VariableName is set.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

using DeviceBinding.Mappings;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Protocols.Verifiers;
using EvsatroDiag = Evsatro.DiagramEditor;
using CodeBase;
using CodeBase.Extensions;
using CodeObject;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("{a001c7dc-ac87-4540-92b3-82cbf38acb91}")]
    [SystemInterface("Evsatro.DiagramEditor.VerifyOriginVariable")]
    public class VerifyOriginVariable : BaseVerifyOriginVariable
    {
        [Obsolete("MULTI-TARGET.")]
        public override IEnumerable<OriginVariable> GetOriginVariables()
        {
            IProject project = AP.Deps.Engine.Projects.PrimaryProject;
            IDeviceObject nextoPlcDevice = CoDeSysDeviceHelper.GetNextoPlcDevice(project, false);
            // Nothing is yielded when the PLC device is absent or no active application is set.
            if (nextoPlcDevice == null || project.ActiveApplication == Guid.Empty)
                yield break;

            foreach (OriginVariable originVariable in GetOriginVariablesFromIoModules(project, nextoPlcDevice))
                yield return originVariable;
        }

        /// <summary>
        /// Searches depth-first in pre-order. The stub itself is yielded when it is a device, then
        /// each sub-object that is a device or an explicit connector is searched the same way. An
        /// explicit connector that is not also a device fails the first check, so it is passed
        /// through but never yielded.
        /// </summary>
        private static IEnumerable<IDeviceObject> GetDevicesToVerify(IMetaObjectStub initialStub)
        {
            if (typeof(IDeviceObject).IsAssignableFrom(initialStub.ObjectType))
                yield return initialStub.ToObject<IDeviceObject>(false);

            var devices = from subDevice in initialStub.SubObjectGuids.Select(subObjectGuid => new {stub = AP.Deps.ObjectMgr.GetMetaObjectStub(initialStub.ProjectHandle, subObjectGuid)})
                          where typeof(IDeviceObject).IsAssignableFrom(subDevice.stub.ObjectType) || typeof(IExplicitConnector).IsAssignableFrom(subDevice.stub.ObjectType)
                          from deviceToVerify in GetDevicesToVerify(subDevice.stub)
                          select deviceToVerify;

            foreach (IDeviceObject device in devices)
                yield return device;
        }

        [Obsolete("MULTI-TARGET.")]
        private static IEnumerable<OriginVariable> GetOriginVariablesFromIoModules(IProject project, IDeviceObject plcDevice)
        {
            IEnumerable<IDeviceObject> devicesToVerify = GetDevicesToVerify(plcDevice.MetaObject.ToStub());

            IApplicationObject applicationObject = (IApplicationObject)AP.Deps.ObjectMgr.GetObjectToRead(project.Handle, project.ActiveApplication).Object;
            // One mapping variable bound to the active application resolves the names for all
            // parameters.
            IMappingVariable mappingVariable = AP.Deps.MappingVariableFactory.Create(false, false, false, false, true, false, false, true);
            mappingVariable.SetMetaObject(applicationObject.MetaObject);

            // Channels that are neither input nor output produce nothing, and isOutput is carried
            // into each record.
            return from deviceObject in devicesToVerify
                   from connector in deviceObject.Connectors.Cast<IConnector>()
                   from parameter in connector.HostParameterSet.Cast<IParameter>()
                   let isInput = parameter.ChannelType == ChannelType.Input
                   let isOutput = parameter.ChannelType == ChannelType.Output
                   where isInput || isOutput
                   from originVariable in GetOriginVariablesFromParameter(mappingVariable, parameter, isOutput)
                   select originVariable;
        }

        private static IEnumerable<OriginVariable> GetOriginVariablesFromParameter(
            IMappingVariable mappingVariable, IParameter parameter, bool isOutput)
        {
            int projectHandle = mappingVariable.MetaObject.ProjectHandle;
            Guid objectGuid = mappingVariable.MetaObject.ObjectGuid;
            // Every name from one parameter, including the names from its sub-elements, shares
            // this position id and an offset of -1.
            long positionId = (parameter as IDataElement2).LanguageModelPositionId;

            foreach (string variableName in GetVariableNames(mappingVariable, parameter))
            {
                OriginVariable originVariable = new OriginVariable
                {
                    ProjectHandle = projectHandle,
                    ObjectGuid = objectGuid,
                    VariableName = variableName,
                    PositionId = positionId,
                    PositionOffset = -1,
                    IsOutput = isOutput
                };

                yield return originVariable;
            }
        }

        private static IEnumerable<string> GetVariableNames(IMappingVariable mappingVariable, IParameter parameter)
        {
            // Aggregate grouped ParA,ParB parameters
            if (parameter.SubElements.Count > 0)
            {
                // A grouped parameter first reports only an existing variable mapped on itself,
                // then each sub-element's variable or address. The sub-elements are typed as
                // IDataElement, so they go to the three-argument overload and are not grouped
                // further.
                return GetVariableNames(mappingVariable, parameter, true)
                            .Concat(from subElement in parameter.SubElements.Cast<IDataElement>()
                                    from variableName in GetVariableNames(mappingVariable, subElement)
                                    select variableName);
            }

            return GetVariableNames(mappingVariable, parameter, false);
        }

        private static IEnumerable<string> GetVariableNames(IMappingVariable mappingVariable, IDataElement dataElement, bool onlyExistentVariable = false)
        {
            // Only the first IVariableMapping2 on the element is considered.
            var mapping = dataElement.IoMapping.VariableMappings
                                               .OfType<IVariableMapping2>()
                                               .FirstOrDefault();

            bool hasMapping = (mapping != null);
            bool isCreatedVariable = hasMapping && mapping.CreateVariable;
            bool isExistentVariable = hasMapping && !mapping.CreateVariable;

            // With no mapping, only the IEC address comes out; a created variable yields its
            // access name; an existing variable yields its access name and then the address. With
            // onlyExistentVariable set, only an existing variable's name can come out.
            if ((isCreatedVariable && !onlyExistentVariable) || isExistentVariable)
            {
                mappingVariable.VariableName = mapping.Variable;

                // The name is assigned first so that ErrorText and AccessName reflect it. A name
                // with error text is skipped, but the address may still be yielded below.
                if (String.IsNullOrWhiteSpace(mappingVariable.ErrorText))
                    yield return mappingVariable.AccessName;
            }

            if (!isCreatedVariable && !onlyExistentVariable)
            {
                // The IecAddress is only an "origin" when the mapping dialog was not used to create a variable.
                yield return dataElement.IoMapping.IecAddress;
            }
        }
    }
}
