/*
 * Collects the variables bound to the input and output channels of the PLC device tree as origin
 * variables. GetOriginVariables takes the primary project's enabled PLC device and, when an
 * application is active, walks that device and the devices below it, then their connectors and
 * host parameters. The two GetVariableNames overloads turn each parameter into names, sharing one
 * MappingVariable bound to the active application. Each name becomes an OriginVariable that points
 * at that application object. Every sequence is lazy, so no work runs until the result is
 * enumerated.
 */
namespace Evsatro.DiagramEditor.Plugin {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CodeBase;
    using CodeBase.CommonInterfaces;
    using CodeBase.Exceptions;
    using CodeBase.Extensions;
    using CodeBase.Languages;
    using CodeBase.Mappings;
    using CodeBase.GeneralHelpers;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Application;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.FileSystem;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.DeviceObject.ExceptionEventArgs;
    using Protocols.Verifiers;
    using Evsatro.Devices;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.Devices.CNCAxis;
    using Evsatro.Devices.Devices.CNCChannel;
    using Evsatro.Devices.Devices.Feature;
    using Evsatro.Forms.Devices.CNC;
    using DeviceDataPath = Evsatro.Devices.DeviceData.Path;
    using _3S.ElreVia.ApplicationObject;
    using _3S.ElreVia.PlcLogicObject;
    using _3S.ElreVia.Core.Application.ExceptionEventArgs;
    using _3S.ElreVia.DeviceArchive;

    [TypeGuid("{a001c7dc-ac87-4540-92b3-82cbf38acb91}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin")]
    public class VerifyOriginVariable : BaseVerifyOriginVariable {
        public override IEnumerable<OriginVariable> GetOriginVariables() {
            var project = SystemInstances.Engine.Projects.PrimaryProject;

            var plcDevice = Evsatro.Devices.CoDeSysDeviceHelper.GetNextoPlcDevice(project, includeDisabled: false);
            if (plcDevice == null) {
                yield break;
            }

            // The I/O walk needs the active application object, so a project without one yields
            // nothing.
            if (project.ActiveApplication != Guid.Empty) {
                foreach (var originVariable in GetOriginVariablesFromIoModules(project, plcDevice)) {
                    yield return originVariable;
                }
            }
        }

        /// <summary>
        /// Walks depth-first, yielding the stub's own device before the devices below it. Explicit
        /// connectors are descended into but are only yielded when they are also devices.
        /// </summary>
        private static IEnumerable<IDeviceObject> GetDevicesToVerify(IMetaObjectStub initialStub) {
            if (typeof(IDeviceObject).IsAssignableFrom(initialStub.ObjectType)) {
                yield return initialStub.ToObject<IDeviceObject>(false);
            }

            var subDevices=initialStub.SubObjectGuids.Select(subObjectGuid =>new { subObjectGuid, stub = SystemInstances.ObjectMgr.GetMetaObjectStub(initialStub.ProjectHandle, subObjectGuid) })
                .Where(a => typeof(IDeviceObject).IsAssignableFrom(a.stub.ObjectType) || typeof(IExplicitConnector).IsAssignableFrom(a.stub.ObjectType))
                .Select(a => a.stub)
                .SelectMany(subDevice => GetDevicesToVerify(subDevice), (subDevice, deviceToVerify) => deviceToVerify);

            foreach (var subDevice in subDevices) {
                yield return subDevice;
            }
        }

        private static IEnumerable<OriginVariable> GetOriginVariablesFromIoModules(IProject project, IDeviceObject plcDevice) {
            var devicesToVerify = GetDevicesToVerify(plcDevice.MetaObject.ToMetaObjectStub());
            var application = (IApplicationObject)SystemInstances.ObjectMgr.GetObjectToRead(project.Handle, project.ActiveApplication).Object;
            // One instance serves every parameter. GetVariableNames assigns its VariableName and
            // reads AccessName right after, so each name depends on that assignment happening just
            // before it during lazy enumeration.
            var mappingVariable = new MappingVariable(false, false, false, false, true, false, false, true);
            mappingVariable.SetMetaObject(application.MetaObject);

            // Parameters whose channel type is neither Input nor Output are dropped. isOutput is
            // false for inputs, so inputs reach GetOriginVariablesFromParameter with isOutput
            // false.
            var list = devicesToVerify.SelectMany(deviceObject => deviceObject.Connectors.Cast<IConnector>(), (deviceObject, connector) => new { deviceObject, connector })
                .SelectMany(a => a.connector.HostParameterSet.Cast<IParameter>(), (a, parameter) => new { a, parameter })
                .Select(a => new { a, isInput = a.parameter.ChannelType == ChannelType.Input })
                .Select(a => new { a, isOutput = a.a.parameter.ChannelType == ChannelType.Output })
                .Where(a => a.a.isInput || a.isOutput)
                .SelectMany(a => GetOriginVariablesFromParameter(mappingVariable, a.a.a.parameter, a.isOutput), (a, originVariable) => originVariable);

            return list;
        }


        private static IEnumerable<OriginVariable> GetOriginVariablesFromParameter(MappingVariable mappingVariable, IParameter parameter, bool isOutput) {
            var projectHandle = mappingVariable.MetaObject.ProjectHandle;
            var objectGuid = mappingVariable.MetaObject.ObjectGuid;
            var positionId = ((IDataElement2)parameter).LanguageModelPositionId;
      
            foreach (var variableName in GetVariableNames(mappingVariable, parameter)) {
                // The variable is located by the application object and the parameter's language
                // model position id. PositionOffset is always -1 here.
                var originVariable = new OriginVariable {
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

        private static IEnumerable<String> GetVariableNames(MappingVariable mappingVariable, IParameter parameter) {
            // With sub-elements, the parameter itself only contributes an existing variable mapped
            // to it, never its IEC address. Each direct sub-element then adds its names in full.
            // The sub-elements are typed IDataElement, so they bind to the three-argument
            // overload, and their own sub-elements are never visited.
            if (parameter.SubElements.Count > 0) {
                var noList = GetVariableNames(mappingVariable, parameter, true);

                var variableNames = parameter.SubElements.Cast<IDataElement>()
                    .SelectMany(subElement => GetVariableNames(mappingVariable, subElement), (subElement, variableName) => variableName);

                return noList.Concat(variableNames);
            }
            return GetVariableNames(mappingVariable, parameter, false);
        }
        
        /// <summary>
        /// Only the first IVariableMapping2 counts. With onlyExistentVariable false, a mapping to
        /// an existing variable yields the access name and then the IEC address, a CreateVariable
        /// mapping yields only the access name, and no mapping yields only the IEC address. With it
        /// true, only an existing-variable mapping yields anything.
        /// </summary>
        private static IEnumerable<String> GetVariableNames(MappingVariable mappingVariable, IDataElement dataElement, bool onlyExistentVariable= false) {
            var variableMapping = dataElement.IoMapping.VariableMappings.OfType<IVariableMapping2>().FirstOrDefault();

            var isVariableMapping = variableMapping != null;
            var isCreatedVariable = isVariableMapping && variableMapping.CreateVariable;
            var isUncreatedVariable = isVariableMapping && !variableMapping.CreateVariable;
            
            if ( (isCreatedVariable && !onlyExistentVariable) ||  isUncreatedVariable ) {
                mappingVariable.VariableName = variableMapping.Variable;
                // ErrorText is checked after VariableName is assigned, so a name the mapping
                // variable flags is skipped. The IEC address below can still be yielded.
                if (string.IsNullOrWhiteSpace(mappingVariable.ErrorText)) {
                    yield return mappingVariable.AccessName;
                }
            }

            if (!isCreatedVariable && !onlyExistentVariable) {
                yield return dataElement.IoMapping.IecAddress;
            }
        }
        
    }

} 
